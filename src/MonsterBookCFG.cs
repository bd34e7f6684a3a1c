/*
 * Loads monster book rows, each an unsigned Id and a MonsterType, from a binary stream into a
 * static list in file order, at 8 bytes per row after the count. Nothing is keyed, so repeated Ids
 * are all kept.
 */
using System.Collections.Generic;
using System.IO;

public class MonsterBookVo
{
    public uint Id;
    public uint MonsterType;
}
public class MonsterBookCFG : BaseCFG
{
    public static List<MonsterBookVo> items = new List<MonsterBookVo>();

    private static MonsterBookCFG _instance = new MonsterBookCFG();
    public static MonsterBookCFG Instance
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
            MonsterBookVo temp_item = new MonsterBookVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.MonsterType = binaryReader.ReadUInt32();
            items.Add(temp_item);
        }
    }
}
