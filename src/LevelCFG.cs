/*
 * Reads per-level monster boost rows from a binary stream into a static dictionary keyed by Id as
 * text. Each row is an unsigned Id and two 4-byte IEEE floats read with ReadSingle, 12 bytes in
 * all.
 */
using System.Collections.Generic;
using System.IO;

public class LevelVo
{
    public uint Id;
    public float MonsterHpBoost;
    public float MonsterDmgBoost;
}
public class LevelCFG : BaseCFG
{
    public static Dictionary<string, LevelVo> items = new Dictionary<string, LevelVo>();

    private static LevelCFG _instance = new LevelCFG();
    public static LevelCFG Instance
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
            LevelVo temp_item = new LevelVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.MonsterHpBoost = binaryReader.ReadSingle();
            temp_item.MonsterDmgBoost = binaryReader.ReadSingle();
            // A repeated Id makes Add throw.
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
