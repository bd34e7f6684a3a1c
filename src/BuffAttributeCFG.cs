/*
 * Reads rows mapping a uint Attr to a BuffId string into the static items dictionary, keyed by
 * Attr as text.
 */
using System.Collections.Generic;
using System.IO;

public class BuffAttributeVo
{
        public uint Attr;

        public string BuffId;

}


public class BuffAttributeCFG: BaseCFG
{
    public static Dictionary<string, BuffAttributeVo> items = new Dictionary<string, BuffAttributeVo>();

    public static BuffAttributeCFG Instance => _instance;

    private static BuffAttributeCFG _instance = new BuffAttributeCFG();

    public override void Read(BinaryReader binaryReader)
    {
        var count = binaryReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var vo = new BuffAttributeVo();
            vo.Attr = binaryReader.ReadUInt32();
            // BuffId is a string, unlike BuffVo.Id which is a uint, and it is kept as read with no
            // parsing or check against BuffCFG.
            vo.BuffId = binaryReader.ReadString();
            items.Add(vo.Attr.ToString(), vo);
        }
   }
} 
