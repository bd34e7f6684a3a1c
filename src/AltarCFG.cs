/*
 * Reads altar rows (a uint Id, then the ResName and Value strings) from a count-prefixed binary
 * block into the static items dictionary, keyed by Id as decimal text.
 */
using System.Collections.Generic;
using System.IO;

public class AltarVo
{
        public uint Id;

        public string ResName;

        public string Value;

}


public class AltarCFG: BaseCFG
{
    public static Dictionary<string, AltarVo> items = new Dictionary<string, AltarVo>();

    public static AltarCFG Instance => _instance;

    private static AltarCFG _instance = new AltarCFG();

    public override void Read(BinaryReader binaryReader)
    {
        var count = binaryReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var vo = new AltarVo();
            vo.Id = binaryReader.ReadUInt32();
            vo.ResName = binaryReader.ReadString();
            vo.Value = binaryReader.ReadString();
            // Lookups use the string form, e.g. Id 7 is stored under "7", and a repeated Id makes
            // Add throw.
            items.Add(vo.Id.ToString(), vo);
        }
   }
} 
