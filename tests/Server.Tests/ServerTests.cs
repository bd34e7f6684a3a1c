using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Threading;
using Google.Protobuf;
using RakNet;

/// <summary>
/// The server stand-in on a free loopback port, spoken to in the wire format through the RakNet replacement.
/// </summary>
public class ServerTests : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private GameServer server;

    private class Client
    {
        private readonly RakPeerInterface peer = RakPeerInterface.GetInstance();
        public readonly byte First;

        public Client(int port)
        {
            peer.Startup(1, new SocketDescriptor(), 1);
            peer.Connect("127.0.0.1", (ushort)port, string.Empty, 0);
            First = Next()[0];
        }

        public void Send(MsgHead msg, IMessage body)
        {
            byte[] head = new Head { MsgType = (uint)msg }.ToByteArray(), bytes = body.ToByteArray();
            BitStream stream = new BitStream();
            stream.Write((byte)134);
            stream.Write((ushort)head.Length);
            stream.Write(head, (uint)head.Length);
            stream.Write((ushort)bytes.Length);
            stream.Write(bytes, (uint)bytes.Length);
            peer.Send(stream, PacketPriority.HIGH_PRIORITY, PacketReliability.RELIABLE_ORDERED, (char)0, RakNet.RakNet.UNASSIGNED_SYSTEM_ADDRESS, true);
        }

        public byte[] Next()
        {
            for (DateTime end = DateTime.UtcNow.AddSeconds(5); DateTime.UtcNow < end; Thread.Sleep(2))
            {
                Packet packet = peer.Receive();
                if (packet != null) return packet.data;
            }
            throw new TimeoutException();
        }

        /// <summary>The body of the next server message with this id; others before it are skipped.</summary>
        public byte[] Expect(MsgHead msg)
        {
            byte[] data;
            do data = Next();
            while (data[0] != 134 || BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(1)) != (int)msg);
            return data.Skip(9).ToArray();
        }

        public GameInfo Login(string openId)
        {
            Send(MsgHead.MsgIdC2SLogin, new LoginRequest { LoginPlatform = Platform.Wechat, LoginId = openId });
            return LoginResponse.Parser.ParseFrom(Expect(MsgHead.MsgIdS2CLogin)).GameInfo;
        }
    }

    private int Start(uint maxConnections = 10)
    {
        server = new GameServer { TablesFolder = folder, MaxConnections = maxConnections };
        server.Start(0, Path.Combine(folder, "accounts.json"));
        return server.Port;
    }

    public void Dispose()
    {
        server?.Stop();
        Directory.Delete(folder, true);
    }

    [Fact]
    public void LoginCreatesAnAccountOnceAndKeepsItInTheFile()
    {
        GameInfo created = new Client(Start()).Login("alice");
        Assert.True(created.UserId != 0 && created.IsGuide && created.IsDead);
        Assert.Equal(created.RoleId, created.ActorEquip.Single().RoleId);
        Assert.NotEqual(created.UserId, new Client(server.Port).Login("bob").UserId);
        server.Stop();

        Client again = new Client(Start());
        Assert.Equal(created, again.Login("alice"));
        again.Send(MsgHead.MsgIdC2SLeaveroom, new LeaveRoomRequest());
        Assert.Equal(created.UserId, again.Login("alice").UserId);
    }

    [Fact]
    public void APurchaseLowersDiamondsAndOneBeyondThemIsRefused()
    {
        File.WriteAllLines(Path.Combine(folder, "Shop.tsv"), new[] { "ShopId\tItemId\tType\tOnSale\tCostType\tPrice\tNum\tIOSId\tAndroidId", "1\t1\t1\t1\t1\t6\t60\ta\ta", "3\t40004\t2\t1\t2\t50\t1\t\t" });
        Client client = new Client(Start());
        client.Login("carol");
        client.Send(MsgHead.MsgIdC2SRewardDiamond, new GetDiamond { DiamondNum = 80 });
        client.Send(MsgHead.MsgIdC2SShopBuy, new BuyItem { ShopId = 3 });
        Assert.Equal(0u, BuyItemResponse.Parser.ParseFrom(client.Expect(MsgHead.MsgIdS2CShopBuy)).RetCode);
        Assert.Equal(30u, DiamondNotify.Parser.ParseFrom(client.Expect(MsgHead.MsgIdS2CNotifyDiamond)).DiamondReward);
        client.Send(MsgHead.MsgIdC2SShopBuy, new BuyItem { ShopId = 3 });
        Assert.Equal(1u, BuyItemResponse.Parser.ParseFrom(client.Expect(MsgHead.MsgIdS2CShopBuy)).RetCode);
        // Real money: billing is not rebuilt.
        client.Send(MsgHead.MsgIdC2SShopBuy, new BuyItem { ShopId = 1 });
        Assert.Equal(1u, BuyItemResponse.Parser.ParseFrom(client.Expect(MsgHead.MsgIdS2CShopBuy)).RetCode);
    }

    [Fact]
    public void SyncIsRelayedToEveryRoomMemberWithTheSender()
    {
        Client host = new Client(Start()), guest = new Client(server.Port);
        host.Login("dave");
        uint guestId = guest.Login("erin").UserId;
        host.Send(MsgHead.MsgIdC2SCreateroom, new CreateRoomRequest { RoomMode = RoomMode.Story });
        RoomInfo room = GetRoomInfoResponse.Parser.ParseFrom(host.Expect(MsgHead.MsgIdS2CCreateroom)).RoomInfo;
        guest.Send(MsgHead.MsgIdC2SEnterroom, new EnterRoomRequest { RoomId = room.RoomId });
        Assert.Equal(2, GetRoomInfoResponse.Parser.ParseFrom(guest.Expect(MsgHead.MsgIdS2CEnterroom)).RoomInfo.UserInfos.Count);
        Assert.Equal(guestId, EnterRoomNotify.Parser.ParseFrom(host.Expect(MsgHead.MsgIdS2CNotifyEnterroom)).UserInfo.UserId);

        SynRequest sync = new SynRequest { RoomId = room.RoomId, UserId = guestId, Contents = ByteString.CopyFrom(1, 2, 3) };
        guest.Send(MsgHead.MsgIdC2SSynmsg, sync);
        Assert.Equal(sync.ToByteArray(), host.Expect(MsgHead.MsgIdS2CSynmsg));
        Assert.Equal(sync.ToByteArray(), guest.Expect(MsgHead.MsgIdS2CSynmsg));
    }

    [Fact]
    public void PastTheConnectionLimitTheServerIsFull()
    {
        Assert.Equal((byte)DefaultMessageIDTypes.ID_CONNECTION_REQUEST_ACCEPTED, new Client(Start(1)).First);
        Assert.Equal((byte)DefaultMessageIDTypes.ID_NO_FREE_INCOMING_CONNECTIONS, new Client(server.Port).First);
    }
}
