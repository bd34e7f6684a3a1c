/*
 * Loads hero name rows, each two unsigned integers for Gender and Name, from a binary stream into
 * a static list in file order. Name is numeric, not text, and rows are neither keyed nor
 * deduplicated.
 */
using System.Collections.Generic;
using System.IO;

public class HeroNameVo
{
    public uint Gender;
    public uint Name;
}
public class HeroNameCFG : BaseCFG
{
    public static List<HeroNameVo> items = new List<HeroNameVo>();

    private static HeroNameCFG _instance = new HeroNameCFG();
    public static HeroNameCFG Instance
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
            HeroNameVo temp_item = new HeroNameVo();   
            temp_item.Gender = binaryReader.ReadUInt32();
            temp_item.Name = binaryReader.ReadUInt32();
            items.Add(temp_item);
        }
    }
}
