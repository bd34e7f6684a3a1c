/*
 * Reads arena title rows, four uints each, from a count-prefixed binary block into the static
 * items list in file order.
 */
using System.Collections.Generic;
using System.IO;

public class ArenaTitleVo
{
        public uint Level;

        public uint Condition;

        public uint Title;

        public uint Decs;

}


public class ArenaTitleCFG: BaseCFG
{
    /// <summary>
    /// A list rather than a dictionary, so rows keep file order, duplicate Levels are all kept, and
    /// finding one needs a scan.
    /// </summary>
    public static List<ArenaTitleVo> items = new List<ArenaTitleVo>();

    public static ArenaTitleCFG Instance => _instance;

    private static ArenaTitleCFG _instance = new ArenaTitleCFG();

    public override void Read(BinaryReader binaryReader)
    {
        var count = binaryReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var vo = new ArenaTitleVo();
            vo.Level = binaryReader.ReadUInt32();
            vo.Condition = binaryReader.ReadUInt32();
            vo.Title = binaryReader.ReadUInt32();
            vo.Decs = binaryReader.ReadUInt32();
            items.Add(vo);
        }
   }
} 
