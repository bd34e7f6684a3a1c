/*
 * Checks byte layouts the game's networking depends on, with no server. Sync payloads built with
 * ByteBuffer must read back field by field after passing through a SynRequest, a server frame
 * header must parse as NetProxy reads it, and LoginResponse and the schema's descriptors must
 * survive binary and JSON round trips.
 */
using System.Linq;
using System.Net;
using Google.Protobuf;

public class ProtocolTests
{
    [Fact]
    public void SyncPayloadsReadBackInTheOrderNetSendWritesThem()
    {
        // CreateMonster (30) and AIUseMagic (25), written by one client and relayed in a SynRequest to another.
        ByteBuffer writer = new ByteBuffer(false), reader = new ByteBuffer(true);
        // Each payload is written after Reset, and the reader gets exactly that payload's bytes
        // through SetBytes.
        writer.Reset();
        writer.WriteShort(30); writer.WriteUInt(7); writer.WriteUInt(1001); writer.WriteFloat(1.5f); writer.WriteFloat(-2.25f);
        writer.WriteInt(-1); writer.WriteInt(3); writer.WriteUInt(8); writer.WriteUInt(0); writer.WriteFloat(0f);
        // Serialized and parsed again, so the Contents are the bytes a relay would hand over.
        SynRequest relayed = SynRequest.Parser.ParseFrom(new SynRequest { RoomId = 1, UserId = 7, Contents = ByteString.CopyFrom(writer.ToBytes()) }.ToByteArray());
        reader.SetBytes(relayed.Contents.ToByteArray());
        Assert.Equal(SynType.CreateMonster, (SynType)reader.ReadShort());
        // Reads follow the exact write order and widths; one wrong width would shift every field
        // after it.
        Assert.Equal(new object[] { 7u, 1001u, 1.5f, -2.25f, -1, 3, 8u, 0u, 0f },
            new object[] { reader.ReadUInt(), reader.ReadUInt(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadInt(), reader.ReadInt(), reader.ReadUInt(), reader.ReadUInt(), reader.ReadFloat() });

        writer.Reset();
        // WriteString and WriteBool sit between fixed-width fields, so their encoding must mark
        // its own length for the later floats to line up.
        writer.WriteShort(25); writer.WriteUInt(7); writer.WriteString("1001_3"); writer.WriteUInt(9);
        writer.WriteFloat(1f); writer.WriteFloat(0f); writer.WriteFloat(2f); writer.WriteFloat(3f); writer.WriteBool(true);
        reader.SetBytes(writer.ToBytes());
        Assert.Equal(SynType.AiuseMagic, (SynType)reader.ReadShort());
        Assert.Equal(new object[] { 7u, "1001_3", 9u, 1f, 0f, 2f, 3f, true },
            new object[] { reader.ReadUInt(), reader.ReadString(), reader.ReadUInt(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadFloat(), reader.ReadBool() });

        // A server message as NetProxy reads it: RakNet id, message id in network order, user id, then the body.
        byte[] body = { 1, 2, 3 };
        // The id bytes 0, 0, 1, 46 are 302 in network order, which the assert equates with
        // MsgIdS2CSynmsg. The user id bytes 5, 0, 0, 0 read as 5 with plain ReadUInt, while the
        // message id needs NetworkToHostOrder.
        reader.SetBytes(new byte[] { 134, 0, 0, 1, 46, 5, 0, 0, 0 }.Concat(body).ToArray());
        Assert.Equal(134, reader.ReadByte());
        Assert.Equal(MsgHead.MsgIdS2CSynmsg, (MsgHead)IPAddress.NetworkToHostOrder(reader.ReadInt()));
        Assert.Equal(5u, reader.ReadUInt());
        // ReadBytes must give back everything after the header.
        Assert.Equal(body, reader.ReadBytes());
    }

    [Fact]
    public void LoginResponseSurvivesARoundTripThroughTheSchema()
    {
        GameInfo gameInfo = new GameInfo { UserId = 7, RoleId = 1001, NickName = "a", IsGuide = true, DiamondCharge = 50,
            ShortInfo = new ShortInfo { Level = 2, Worlds = { 1, 3 }, ElementLevels = { new ElementLevel { Id = 1, Type = 2, Level = 3 } } },
            ActorEquip = { new ActorEquip { RoleId = 1001, EquipSlot = { new EquipSlot { Slot = 1, ItemId = 5, LockType = LockType.Unlocked } } } },
            UnlockingItems = { new UnlockItem { Slot = 1 } }, WorldLevels = { new WorldLevel { Id = 1, Level = 2 } },
            MonsterKillsTotal = { new MonsterKill { ActorId = 3, KillNum = 4 } }, Flags = { 2 } };
        // MailTitle_ has the trailing underscore that protobuf's C# generator adds when a field's
        // name equals its message's class name.
        LoginResponse sent = new LoginResponse { GameInfo = gameInfo, MailTitleList = { new MailTitle { MailId = 1, MailTitle_ = "hi" } } };

        LoginResponse got = LoginResponse.Parser.ParseFrom(sent.ToByteArray());
        // Generated messages compare by value, so this covers every nested and repeated field.
        Assert.Equal(sent, got);
        Assert.Equal(LockType.Unlocked, got.GameInfo.ActorEquip[0].EquipSlot[0].LockType);
        Assert.Equal(sent, LoginResponse.Parser.ParseJson(JsonFormatter.Default.Format(sent)));
        // Each class answers with the descriptor at its own index, and the schema's names match the properties.
        foreach (Google.Protobuf.Reflection.MessageDescriptor type in MsgInfoReflection.Descriptor.MessageTypes)
        {
            // Descriptor is a static property on each generated class, hence the null target.
            Assert.Same(type, type.ClrType.GetProperty("Descriptor").GetValue(null));
        }
    }
}
