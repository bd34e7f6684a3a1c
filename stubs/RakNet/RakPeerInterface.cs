// Stand-in for RakNet (a replacement over TCP): a peer that connects out or listens, with length-prefixed frames,
// reliable and ordered; connection events arrive as packets carrying RakNet's message ids.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace RakNet
{
    public class RakPeerInterface : IDisposable
    {
        private class Connection
        {
            public TcpClient client;
            public SystemAddress address;
            /// <summary>Accepted by the listening side (a rejected attempt ends without ID_CONNECTION_LOST).</summary>
            public bool accepted;
            /// <summary>Closed here or told by the peer: its end is not reported as lost.</summary>
            public bool ended;
        }

        private readonly ConcurrentQueue<Packet> packets = new ConcurrentQueue<Packet>();
        private readonly List<Connection> connections = new List<Connection>();
        private TcpListener listener;
        private uint maxConnections;
        /// <summary>RakNet's defaults for Connect: attempts, and the milliseconds between them.</summary>
        private const int sendConnectionAttemptCount = 12, timeBetweenSendConnectionAttemptsMS = 500;

        public static RakPeerInterface GetInstance()
        {
            return new RakPeerInterface();
        }

        /// <summary>With a port in the descriptor the peer listens, taking up to maxConnections clients.</summary>
        public void Startup(uint maxConnections, SocketDescriptor socketDescriptor, uint socketDescriptorCount)
        {
            this.maxConnections = maxConnections;
            if (socketDescriptor.port == 0) return;
            IPAddress ip = socketDescriptor.hostAddress == "" ? IPAddress.Loopback : IPAddress.Parse(socketDescriptor.hostAddress);
            listener = new TcpListener(ip, socketDescriptor.port);
            listener.Start();
            TcpListener accepting = listener;
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await accepting.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    Connection connection = NewConnection(client);
                    lock (connections)
                    {
                        if (connections.Count >= this.maxConnections)
                        {
                            Write(connection, new[] { (byte)DefaultMessageIDTypes.ID_NO_FREE_INCOMING_CONNECTIONS });
                            client.Close();
                            continue;
                        }
                        connection.accepted = true;
                        connections.Add(connection);
                    }
                    Enqueue(DefaultMessageIDTypes.ID_NEW_INCOMING_CONNECTION, connection.address);
                    Write(connection, new[] { (byte)DefaultMessageIDTypes.ID_CONNECTION_REQUEST_ACCEPTED });
                    _ = ReadLoop(connection);
                }
            });
        }

        /// <summary>TCP notices a lost peer by itself: nothing to ping.</summary>
        public void SetOccasionalPing(bool doPing)
        {
        }

        /// <summary>Returns at once; ID_CONNECTION_REQUEST_ACCEPTED, ID_NO_FREE_INCOMING_CONNECTIONS or ID_CONNECTION_ATTEMPT_FAILED follows as a packet.</summary>
        public void Connect(string host, ushort remotePort, string passwordData, int passwordDataLength)
        {
            Task.Run(async () =>
            {
                TcpClient client;
                for (int attempt = 1; ; attempt++)
                {
                    client = new TcpClient();
                    Task pause = Task.Delay(timeBetweenSendConnectionAttemptsMS);
                    try
                    {
                        Task connecting = client.ConnectAsync(host, remotePort);
                        if (await Task.WhenAny(connecting, pause) != connecting) throw new TimeoutException();
                        await connecting;
                        break;
                    }
                    catch (Exception)
                    {
                        client.Dispose();
                    }
                    // As RakNet: the failure is reported once every attempt, each its interval apart, has gone unanswered.
                    if (attempt == sendConnectionAttemptCount)
                    {
                        Enqueue(DefaultMessageIDTypes.ID_CONNECTION_ATTEMPT_FAILED, RakNet.UNASSIGNED_SYSTEM_ADDRESS);
                        return;
                    }
                    await pause;
                }
                Connection connection = NewConnection(client);
                lock (connections) connections.Add(connection);
                await ReadLoop(connection);
            });
        }

        /// <summary>The next packet, or null when none is waiting.</summary>
        public Packet Receive()
        {
            Packet packet;
            return packets.TryDequeue(out packet) ? packet : null;
        }

        /// <summary>Packets are garbage-collected: nothing to free.</summary>
        public void DeallocatePacket(Packet packet)
        {
        }

        /// <summary>To the target, or with broadcast to every connection but the target (all of them for UNASSIGNED_SYSTEM_ADDRESS).</summary>
        public void Send(BitStream bitStream, PacketPriority priority, PacketReliability reliability, char orderingChannel, SystemAddress systemIdentifier, bool broadcast)
        {
            byte[] data = bitStream.GetData();
            foreach (Connection connection in Snapshot())
            {
                if ((connection.address == systemIdentifier) != broadcast) Write(connection, data);
            }
        }

        public void CloseConnection(SystemAddress target, bool sendDisconnectionNotification)
        {
            foreach (Connection connection in Snapshot())
            {
                if (connection.address == target) Close(connection, sendDisconnectionNotification);
            }
        }

        public SystemAddress GetSystemAddressFromIndex(int index)
        {
            lock (connections) return index < connections.Count ? connections[index].address : RakNet.UNASSIGNED_SYSTEM_ADDRESS;
        }

        /// <summary>Stops listening and closes every connection, telling the peers when blockDuration is non-zero.</summary>
        public void Shutdown(uint blockDuration)
        {
            listener?.Stop();
            listener = null;
            foreach (Connection connection in Snapshot()) Close(connection, blockDuration > 0);
        }

        public void Dispose()
        {
            Shutdown(0);
        }

        private Connection NewConnection(TcpClient client)
        {
            client.NoDelay = true;
            IPEndPoint remote = (IPEndPoint)client.Client.RemoteEndPoint;
            return new Connection { client = client, address = new SystemAddress(remote.Address.MapToIPv4() + "|" + remote.Port) };
        }

        private List<Connection> Snapshot()
        {
            lock (connections) return new List<Connection>(connections);
        }

        private void Close(Connection connection, bool notify)
        {
            connection.ended = true;
            if (notify) Write(connection, new[] { (byte)DefaultMessageIDTypes.ID_DISCONNECTION_NOTIFICATION });
            lock (connections) connections.Remove(connection);
            connection.client.Close();
        }

        private void Enqueue(DefaultMessageIDTypes id, SystemAddress address)
        {
            packets.Enqueue(new Packet { data = new[] { (byte)id }, systemAddress = address });
        }

        /// <summary>A frame is a big-endian int32 length and the message.</summary>
        private static void Write(Connection connection, byte[] data)
        {
            byte[] frame = new byte[4 + data.Length];
            frame[0] = (byte)(data.Length >> 24);
            frame[1] = (byte)(data.Length >> 16);
            frame[2] = (byte)(data.Length >> 8);
            frame[3] = (byte)data.Length;
            Array.Copy(data, 0, frame, 4, data.Length);
            try
            {
                lock (connection) connection.client.GetStream().Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
                // A broken connection is reported by its read loop.
            }
        }

        private async Task ReadLoop(Connection connection)
        {
            byte[] header = new byte[4];
            try
            {
                Stream stream = connection.client.GetStream();
                while (true)
                {
                    await stream.ReadExactlyAsync(header, 0, 4);
                    byte[] data = new byte[header[0] << 24 | header[1] << 16 | header[2] << 8 | header[3]];
                    await stream.ReadExactlyAsync(data, 0, data.Length);
                    if (data.Length == 0) continue;
                    if (data[0] == (byte)DefaultMessageIDTypes.ID_CONNECTION_REQUEST_ACCEPTED) connection.accepted = true;
                    if (data[0] == (byte)DefaultMessageIDTypes.ID_DISCONNECTION_NOTIFICATION) connection.ended = true;
                    packets.Enqueue(new Packet { data = data, systemAddress = connection.address });
                }
            }
            catch (Exception)
            {
            }
            lock (connections) connections.Remove(connection);
            connection.client.Close();
            if (connection.accepted && !connection.ended) Enqueue(DefaultMessageIDTypes.ID_CONNECTION_LOST, connection.address);
        }
    }
}
