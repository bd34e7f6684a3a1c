/*
 * Reads decoration records from a binary stream into a static dictionary keyed by the decimal text
 * of each Id. Each record is three unsigned integers followed by four length-prefixed strings,
 * read in exactly the field order of DecorationVo.
 */
using System.Collections.Generic;
using System.IO;

public class DecorationVo
{
    public uint Id;
    public uint Group;
    public uint Type;
    public string Parameter1;
    public string Parameter2;
    public string Parameter3;
    public string FxRes;
}
public class DecorationCFG : BaseCFG
{
    public static Dictionary<string, DecorationVo> items = new Dictionary<string, DecorationVo>();

    private static DecorationCFG _instance = new DecorationCFG();
    public static DecorationCFG Instance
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
            DecorationVo temp_item = new DecorationVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Group = binaryReader.ReadUInt32();
            temp_item.Type = binaryReader.ReadUInt32();
            temp_item.Parameter1 = binaryReader.ReadString();
            temp_item.Parameter2 = binaryReader.ReadString();
            temp_item.Parameter3 = binaryReader.ReadString();
            temp_item.FxRes = binaryReader.ReadString();
            // Dictionary.Add throws on a repeated Id. For example, two records with Id 7 both map
            // to key "7", which aborts the load with the earlier records already stored.
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
