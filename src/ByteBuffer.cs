using System.IO;

/// <summary>
/// 字节缓冲
/// Fields in one fixed byte order (little-endian, IEEE floats), whichever side reads or writes: a sync
/// payload written by one client's writer is relayed unchanged and read by the other clients' readers.
/// The flag only names the role (true: NetProxy's reader, false: NetSend's writer). Strings are UTF-8
/// after their length, since more fields follow them.
/// </summary>
public class ByteBuffer
{
    private MemoryStream stream = new MemoryStream();
    private BinaryReader reader;
    private BinaryWriter writer;

    public ByteBuffer(bool isReader)
    {
        reader = new BinaryReader(stream);
        writer = new BinaryWriter(stream);
    }

    /// <summary>
    /// Replaces the contents; reading starts at the first byte.
    /// </summary>
    public void SetBytes(byte[] bytes)
    {
        Reset();
        stream.Write(bytes, 0, bytes.Length);
        stream.Position = 0;
    }

    public void Reset()
    {
        stream.SetLength(0);
    }

    public byte[] ToBytes()
    {
        return stream.ToArray();
    }

    public byte ReadByte()
    {
        return reader.ReadByte();
    }

    public short ReadShort()
    {
        return reader.ReadInt16();
    }

    public int ReadInt()
    {
        return reader.ReadInt32();
    }

    public uint ReadUInt()
    {
        return reader.ReadUInt32();
    }

    public float ReadFloat()
    {
        return reader.ReadSingle();
    }

    public bool ReadBool()
    {
        return reader.ReadBoolean();
    }

    public string ReadString()
    {
        return reader.ReadString();
    }

    /// <summary>
    /// The rest of the buffer (the message body after the header).
    /// </summary>
    public byte[] ReadBytes()
    {
        return reader.ReadBytes((int)(stream.Length - stream.Position));
    }

    public void WriteShort(int value)
    {
        writer.Write((short)value);
    }

    public void WriteInt(int value)
    {
        writer.Write(value);
    }

    public void WriteUInt(uint value)
    {
        writer.Write(value);
    }

    public void WriteFloat(float value)
    {
        writer.Write(value);
    }

    public void WriteBool(bool value)
    {
        writer.Write(value);
    }

    public void WriteString(string value)
    {
        writer.Write(value);
    }
}
