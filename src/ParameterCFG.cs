/*
 * Loads parameter rows, each an unsigned Id and a string Value, from a binary stream into a static
 * dictionary keyed by the Id's decimal text. Values are stored as strings without any conversion,
 * and a repeated Id makes Add throw.
 */
using System.Collections.Generic;
using System.IO;

public class ParameterVo
{
    public uint Id;
    public string Value;
}
public class ParameterCFG : BaseCFG
{
    public static Dictionary<string, ParameterVo> items = new Dictionary<string, ParameterVo>();

    private static ParameterCFG _instance = new ParameterCFG();
    public static ParameterCFG Instance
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
            ParameterVo temp_item = new ParameterVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Value = binaryReader.ReadString();
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
