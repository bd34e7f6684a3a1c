// Stand-in for RakNet (a replacement over TCP): the packet, address, socket descriptor, bit stream and message ids.
using System.IO;

namespace RakNet
{
    /// <summary>RakNet's message ids for connection events; game messages start at ID_USER_PACKET_ENUM.</summary>
    public enum DefaultMessageIDTypes
    {
        ID_CONNECTION_REQUEST_ACCEPTED = 16,
        ID_CONNECTION_ATTEMPT_FAILED = 17,
        ID_NEW_INCOMING_CONNECTION = 19,
        ID_NO_FREE_INCOMING_CONNECTIONS = 20,
        ID_DISCONNECTION_NOTIFICATION = 21,
        ID_CONNECTION_LOST = 22,
        ID_USER_PACKET_ENUM = 134,
    }

    /// <summary>TCP delivers everything in order at one priority.</summary>
    public enum PacketPriority
    {
        HIGH_PRIORITY = 1,
    }

    public enum PacketReliability
    {
        RELIABLE_ORDERED = 3,
    }

    public static class RakNet
    {
        /// <summary>No connection: sent with broadcast, it means every connection.</summary>
        public static readonly SystemAddress UNASSIGNED_SYSTEM_ADDRESS = new SystemAddress("UNASSIGNED_SYSTEM_ADDRESS");
    }

    /// <summary>One instance per connection, so it can key a dictionary.</summary>
    public class SystemAddress
    {
        private readonly string text;

        internal SystemAddress(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class Packet
    {
        /// <summary>The message; data[0] is its id.</summary>
        public byte[] data;
        /// <summary>The connection it came from.</summary>
        public SystemAddress systemAddress;
    }

    public class SocketDescriptor
    {
        public short socketFamily;
        /// <summary>Non-zero: Startup listens on this port (on hostAddress, loopback when empty).</summary>
        public ushort port;
        public string hostAddress = "";

        public SocketDescriptor()
        {
        }

        public SocketDescriptor(ushort port, string hostAddress)
        {
            this.port = port;
            this.hostAddress = hostAddress ?? "";
        }
    }

    public class BitStream
    {
        private MemoryStream stream = new MemoryStream();

        public void Write(byte value)
        {
            stream.WriteByte(value);
        }

        /// <summary>Big-endian, as RakNet writes it.</summary>
        public void Write(ushort value)
        {
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        public void Write(byte[] data, uint numberOfBytes)
        {
            stream.Write(data, 0, (int)numberOfBytes);
        }

        internal byte[] GetData()
        {
            return stream.ToArray();
        }
    }
}
