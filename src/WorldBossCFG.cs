/*
 * Loads world boss rows, each an unsigned Id and a WorldId, from a binary stream into a static
 * list in file order. With no key, one WorldId can appear in several rows, and finding them means
 * scanning the list.
 */
using System.Collections.Generic;
using System.IO;

public class WorldBossVo
{
    public uint Id;
    public uint WorldId;
}
public class WorldBossCFG : BaseCFG
{
    public static List<WorldBossVo> items = new List<WorldBossVo>();

    private static WorldBossCFG _instance = new WorldBossCFG();
    public static WorldBossCFG Instance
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
            WorldBossVo temp_item = new WorldBossVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.WorldId = binaryReader.ReadUInt32();
            items.Add(temp_item);
        }
    }
}
