/*
 * Reads buff conflict rows, four uints each, into the static items list in file order, so the same
 * pair of buff types may appear more than once.
 */
using System.Collections.Generic;
using System.IO;

public class BuffConflictVo
{
        public uint BuffType1;

        public uint BuffType2;

        public uint Type;

        public uint BuffId;

}


public class BuffConflictCFG: BaseCFG
{
    public static List<BuffConflictVo> items = new List<BuffConflictVo>();

    public static BuffConflictCFG Instance => _instance;

    private static BuffConflictCFG _instance = new BuffConflictCFG();

    public override void Read(BinaryReader binaryReader)
    {
        var count = binaryReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var vo = new BuffConflictVo();
            vo.BuffType1 = binaryReader.ReadUInt32();
            vo.BuffType2 = binaryReader.ReadUInt32();
            vo.Type = binaryReader.ReadUInt32();
            vo.BuffId = binaryReader.ReadUInt32();
            // No key is built here, so callers must scan the list to find the row for a pair.
            items.Add(vo);
        }
   }
} 
