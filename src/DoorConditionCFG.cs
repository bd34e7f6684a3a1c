/*
 * Loads door condition rows from a binary stream into a static list in stream order. Each row is
 * one unsigned integer, a string, then seven unsigned integers. No key is built, so rows sharing a
 * Type all stay and any lookup has to filter the list.
 */
using System.Collections.Generic;
using System.IO;

public class DoorConditionVo
{
    public uint Type;
    public string Desc;
    public uint DoorType;
    public uint Difficulty;
    public uint ConditionType;
    public uint ConditionValue1;
    public uint ConditionValue2;
    public uint ParamValue1;
    public uint ParamValue2;
}
public class DoorConditionCFG : BaseCFG
{
    public static List<DoorConditionVo> items = new List<DoorConditionVo>();

    private static DoorConditionCFG _instance = new DoorConditionCFG();
    public static DoorConditionCFG Instance
    {
        get {
            return _instance;
        }
    }

    public override void Read(BinaryReader binaryReader)
    {
        // The leading Int32 is the row count. The loop then consumes fields strictly in this
        // order, so any reordering here must match the stream byte for byte.
        int count = binaryReader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            DoorConditionVo temp_item = new DoorConditionVo();   
            temp_item.Type = binaryReader.ReadUInt32();
            temp_item.Desc = binaryReader.ReadString();
            temp_item.DoorType = binaryReader.ReadUInt32();
            temp_item.Difficulty = binaryReader.ReadUInt32();
            temp_item.ConditionType = binaryReader.ReadUInt32();
            temp_item.ConditionValue1 = binaryReader.ReadUInt32();
            temp_item.ConditionValue2 = binaryReader.ReadUInt32();
            temp_item.ParamValue1 = binaryReader.ReadUInt32();
            temp_item.ParamValue2 = binaryReader.ReadUInt32();
            items.Add(temp_item);
        }
    }
}
