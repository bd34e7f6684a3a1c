/*
 * Reads shop rows from a binary stream into a static dictionary keyed by ShopId as text. Each row
 * has seven unsigned integers followed by the IOSId and AndroidId strings.
 */
using System.Collections.Generic;
using System.IO;

public class ShopVo
{
    public uint ShopId;
    public uint ItemId;
    public uint Type;
    public uint OnSale;
    public uint CostType;
    public uint Price;
    public uint Num;
    public string IOSId;
    public string AndroidId;
}
public class ShopCFG : BaseCFG
{
    public static Dictionary<string, ShopVo> items = new Dictionary<string, ShopVo>();

    private static ShopCFG _instance = new ShopCFG();
    public static ShopCFG Instance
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
            ShopVo temp_item = new ShopVo();   
            temp_item.ShopId = binaryReader.ReadUInt32();
            temp_item.ItemId = binaryReader.ReadUInt32();
            temp_item.Type = binaryReader.ReadUInt32();
            temp_item.OnSale = binaryReader.ReadUInt32();
            temp_item.CostType = binaryReader.ReadUInt32();
            temp_item.Price = binaryReader.ReadUInt32();
            temp_item.Num = binaryReader.ReadUInt32();
            temp_item.IOSId = binaryReader.ReadString();
            temp_item.AndroidId = binaryReader.ReadString();
            // The key uses ShopId alone and leaves out ItemId. Two rows with ShopId 4 but
            // different ItemIds both map to "4", and Add throws on the second.
            items.Add(temp_item.ShopId.ToString(), temp_item);
        }
    }
}
