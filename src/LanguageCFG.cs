/*
 * Loads localized text rows from a binary stream into a static dictionary keyed by the string Id.
 * Each row is eight length-prefixed strings: the Id, then one content string per language column
 * in the order of the LanguageVo fields. A new language column therefore needs both a field and a
 * read at its position in the stream.
 */
using System.Collections.Generic;
using System.IO;

public class LanguageVo
{
    public string Id;
    public string ContentCN_SI;
    public string ContentCN_TR;
    public string ContentEN_US;
    public string ContentES_ES;
    public string ContentPT_PT;
    public string ContentPT_BR;
    public string ContentDE_DE;
}
public class LanguageCFG : BaseCFG
{
    public static Dictionary<string, LanguageVo> items = new Dictionary<string, LanguageVo>();

    private static LanguageCFG _instance = new LanguageCFG();
    public static LanguageCFG Instance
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
            LanguageVo temp_item = new LanguageVo();   
            temp_item.Id = binaryReader.ReadString();
            temp_item.ContentCN_SI = binaryReader.ReadString();
            temp_item.ContentCN_TR = binaryReader.ReadString();
            temp_item.ContentEN_US = binaryReader.ReadString();
            temp_item.ContentES_ES = binaryReader.ReadString();
            temp_item.ContentPT_PT = binaryReader.ReadString();
            temp_item.ContentPT_BR = binaryReader.ReadString();
            temp_item.ContentDE_DE = binaryReader.ReadString();
            // Id is already a string, so ToString returns that same string and the key is exactly
            // the stored Id.
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
