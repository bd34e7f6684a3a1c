/*
 * Reads world rows from a binary stream into a static dictionary keyed by Id as text. Each row is
 * Id and Priority, then five strings for Desc and the four music entries, then DropKey as an
 * unsigned integer.
 */
using System.Collections.Generic;
using System.IO;

public class WorldVo
{
    public uint Id;
    public uint Priority;
    public string Desc;
    public string StartMusic;
    public string LoopMusic;
    public string BossStartMusic;
    public string BossLoopMusic;
    public uint DropKey;
}
public class WorldCFG : BaseCFG
{
    public static Dictionary<string, WorldVo> items = new Dictionary<string, WorldVo>();

    private static WorldCFG _instance = new WorldCFG();
    public static WorldCFG Instance
    {
        get {
            return _instance;
        }
    }

    public override void Read(BinaryReader binaryReader)
    {
        int count = binaryReader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            WorldVo temp_item = new WorldVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Priority = binaryReader.ReadUInt32();
            temp_item.Desc = binaryReader.ReadString();
            temp_item.StartMusic = binaryReader.ReadString();
            temp_item.LoopMusic = binaryReader.ReadString();
            temp_item.BossStartMusic = binaryReader.ReadString();
            temp_item.BossLoopMusic = binaryReader.ReadString();
            // DropKey is kept as a number and ends the record, so the next ReadUInt32 starts the
            // following row's Id.
            temp_item.DropKey = binaryReader.ReadUInt32();
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
