/*
 * Loads equipment slot rows from a binary stream into a static dictionary keyed by Id as text.
 * Each row is an unsigned Id followed by three length-prefixed strings, with Type held as a string
 * rather than a number.
 */
using System.Collections.Generic;
using System.IO;

public class EquipSlotVo
{
    public uint Id;
    public string Type;
    public string Param1;
    public string Param2;
}
public class EquipSlotCFG : BaseCFG
{
    public static Dictionary<string, EquipSlotVo> items = new Dictionary<string, EquipSlotVo>();

    private static EquipSlotCFG _instance = new EquipSlotCFG();
    public static EquipSlotCFG Instance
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
            EquipSlotVo temp_item = new EquipSlotVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Type = binaryReader.ReadString();
            temp_item.Param1 = binaryReader.ReadString();
            temp_item.Param2 = binaryReader.ReadString();
            // Add throws on a duplicate Id, which stops the load part way through.
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
