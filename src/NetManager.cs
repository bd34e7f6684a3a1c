using UnityEngine;
using RakNet;
using Google.Protobuf;
using System.Net.Sockets;

/// <summary>
/// 网络模块
/// </summary>
public class NetManager : Singleton<NetManager>
{
    private Packet m_receivePacket;
    private RakPeerInterface rakPeerInterface;

    private void FixedUpdate()
    {
        if (rakPeerInterface != null)
        {
            while ((m_receivePacket = rakPeerInterface.Receive()) != null)
            {
                NetProxy.ProcessMessage(ref m_receivePacket);
                rakPeerInterface.DeallocatePacket(m_receivePacket);
            }
        }
    }

    public void Connect()
    {
        if (rakPeerInterface == null)
        {
            rakPeerInterface = RakPeerInterface.GetInstance();

            SocketDescriptor socketDescriptor = new SocketDescriptor();
            socketDescriptor.socketFamily = (short)AddressFamily.InterNetwork;
            rakPeerInterface.Startup(1, socketDescriptor, 1);
            rakPeerInterface.SetOccasionalPing(true);
        }

        rakPeerInterface.Connect(Define.ServerHost, Define.ServerPort, string.Empty, 0);
    }

    public void SendMessage(MsgHead msgType, Google.Protobuf.IMessage msg)
    {
        if (NetProxy.isConnected)
        {
            BitStream bitStream = new BitStream();
            //头部
            bitStream.Write((byte)134);

            byte[] bytes = new Head()
            {
                MsgType = (uint)msgType,
                UserId = NetProxy.userId
            }.ToByteArray();
            bitStream.Write((ushort)(bytes.Length));
            bitStream.Write(bytes, (uint)bytes.Length);

            //消息体
            byte[] msgBytes = msg.ToByteArray();
            bitStream.Write((ushort)msgBytes.Length);
            bitStream.Write(msgBytes, (uint)msgBytes.Length);

            rakPeerInterface.Send(bitStream, PacketPriority.HIGH_PRIORITY, PacketReliability.RELIABLE_ORDERED, (char)0, RakNet.RakNet.UNASSIGNED_SYSTEM_ADDRESS, true);
        }
        else
        {
            if (Singleton<MapManager>.Instance.sceneType != SceneType.Main && !NetProxy.isMultPlayer) Singleton<WindowManager>.Instance.OpenWindow("DisConnectView", null);
        }
    }

    private void Close()
    {
        if (rakPeerInterface != null)
        {
            rakPeerInterface.CloseConnection(rakPeerInterface.GetSystemAddressFromIndex(0), false);
            rakPeerInterface.Shutdown(0);
            rakPeerInterface.Dispose();
        }
    }

    private void OnDestroy()
    {
        Close();
    }
}
