/*
 * Fills a shared static list with challenge level records read from a binary stream, one per count
 * entry, keeping file order; nothing is keyed, so lookups must scan the list.
 */
using System.Collections.Generic;
using System.IO;

public class ChallengeLevelCFG : BaseCFG
{
    public static List<ChallengeLevelVo> items = new List<ChallengeLevelVo>();

    private static ChallengeLevelCFG _instance = new ChallengeLevelCFG();
    public static ChallengeLevelCFG Instance
    {
        get {
            return _instance;
        }
    }

    public override void Read(BinaryReader binaryReader)
    {
        // A count of zero or less skips the loop and adds nothing.
        int count = binaryReader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            ChallengeLevelVo temp_item = new ChallengeLevelVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Wave = binaryReader.ReadString();
            temp_item.MonGroup = binaryReader.ReadString();
            items.Add(temp_item);
        }
    }
}
