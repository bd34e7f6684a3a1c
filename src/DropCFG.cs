/*
 * Reads drop table rows from a binary stream into a static dictionary keyed by Id as text. Reward,
 * Num and Weights are kept as raw strings and are stored unparsed.
 */
using System.Collections.Generic;
using System.IO;

public class DropVo
{
    public uint Id;
    public uint Type1;
    public uint Type2;
    public string ResName;
    public string BoxOpenEffect;
    public uint DropMap;
    public string Reward;
    public string Num;
    public string Weights;
}
public class DropCFG : BaseCFG
{
    public static Dictionary<string, DropVo> items = new Dictionary<string, DropVo>();

    private static DropCFG _instance = new DropCFG();
    public static DropCFG Instance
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
            DropVo temp_item = new DropVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Type1 = binaryReader.ReadUInt32();
            temp_item.Type2 = binaryReader.ReadUInt32();
            temp_item.ResName = binaryReader.ReadString();
            temp_item.BoxOpenEffect = binaryReader.ReadString();
            // DropMap sits between the string fields, so the reads alternate between strings and a
            // 4-byte integer here. Swapping it would change how every later byte is interpreted.
            temp_item.DropMap = binaryReader.ReadUInt32();
            temp_item.Reward = binaryReader.ReadString();
            temp_item.Num = binaryReader.ReadString();
            temp_item.Weights = binaryReader.ReadString();
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
