/*
 * Reads black shop rows, a uint World plus GoodsDrop and Rate strings left unparsed, into the
 * static items dictionary keyed by World.
 */
using System.Collections.Generic;
using System.IO;

public class BlackShopVo
{
        public uint World;

        public string GoodsDrop;

        public string Rate;

}


public class BlackShopCFG: BaseCFG
{
    public static Dictionary<string, BlackShopVo> items = new Dictionary<string, BlackShopVo>();

    public static BlackShopCFG Instance => _instance;

    private static BlackShopCFG _instance = new BlackShopCFG();

    public override void Read(BinaryReader binaryReader)
    {
        var count = binaryReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var vo = new BlackShopVo();
            vo.World = binaryReader.ReadUInt32();
            vo.GoodsDrop = binaryReader.ReadString();
            vo.Rate = binaryReader.ReadString();
            // One row per World, e.g. World 2 is stored under "2", and a second row for the same
            // World throws.
            items.Add(vo.World.ToString(), vo);
        }
   }
} 
