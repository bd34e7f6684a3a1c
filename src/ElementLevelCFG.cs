/*
 * Loads element level rows from a binary stream into a static dictionary whose key joins Id, Type
 * and Level with underscores. The same Id may appear for several types and levels as long as the
 * triple differs.
 */
using System.Collections.Generic;
using System.IO;

public class ElementLevelVo
{
    public uint Id;
    public uint Type;
    public uint Level;
    public string Desc;
    public uint Price;
    public string Skill;
}
public class ElementLevelCFG : BaseCFG
{
    public static Dictionary<string, ElementLevelVo> items = new Dictionary<string, ElementLevelVo>();

    private static ElementLevelCFG _instance = new ElementLevelCFG();
    public static ElementLevelCFG Instance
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
            ElementLevelVo temp_item = new ElementLevelVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Type = binaryReader.ReadUInt32();
            temp_item.Level = binaryReader.ReadUInt32();
            temp_item.Desc = binaryReader.ReadString();
            temp_item.Price = binaryReader.ReadUInt32();
            temp_item.Skill = binaryReader.ReadString();
            // Key example: Id 3, Type 2 and Level 5 give "3_2_5". A repeated triple makes Add
            // throw.
            items.Add(temp_item.Id.ToString() + "_" + temp_item.Type.ToString() + "_" + temp_item.Level.ToString(), temp_item);
        }
    }
}
