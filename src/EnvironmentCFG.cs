/*
 * Reads environment id/value pairs, two unsigned integers each, from a binary stream into a static
 * dictionary keyed by the Id's decimal text, so Id 12 is stored under "12". A repeated Id makes
 * Add throw.
 */
using System.Collections.Generic;
using System.IO;

public class EnvironmentVo
{
    public uint Id;
    public uint Value;
}
public class EnvironmentCFG : BaseCFG
{
    public static Dictionary<string, EnvironmentVo> items = new Dictionary<string, EnvironmentVo>();

    private static EnvironmentCFG _instance = new EnvironmentCFG();
    public static EnvironmentCFG Instance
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
            EnvironmentVo temp_item = new EnvironmentVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Value = binaryReader.ReadUInt32();
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
