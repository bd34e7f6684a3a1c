/*
 * Loads newspaper entries, each an unsigned Id followed by Desc and Icon strings, from a binary
 * stream into a static dictionary keyed by the Id's decimal text.
 */
using System.Collections.Generic;
using System.IO;

public class NewspaperVo
{
    public uint Id;
    public string Desc;
    public string Icon;
}
public class NewspaperCFG : BaseCFG
{
    public static Dictionary<string, NewspaperVo> items = new Dictionary<string, NewspaperVo>();

    private static NewspaperCFG _instance = new NewspaperCFG();
    public static NewspaperCFG Instance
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
            NewspaperVo temp_item = new NewspaperVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Desc = binaryReader.ReadString();
            temp_item.Icon = binaryReader.ReadString();
            // Add throws on a duplicate Id, leaving only the records read before it in the
            // dictionary.
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
