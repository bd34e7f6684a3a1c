/*
 * Reads item definitions from a binary stream into a static dictionary keyed by Id as decimal
 * text. Each record holds fifteen unsigned integers followed by four length-prefixed strings. Read
 * consumes them in exactly the order the fields are declared in ItemVo. Name, Description and
 * MapName are numbers rather than text here.
 */
using System.Collections.Generic;
using System.IO;

public class ItemVo
{
    public uint Id;
    public uint Name;
    public uint Description;
    public uint MapName;
    public uint Type;
    public uint SubType;
    public uint IconType;
    /// <summary>
    /// The Is-prefixed fields are stored as full unsigned integers, not booleans, so any nonzero
    /// value survives the load unchanged.
    /// </summary>
    public uint IsTreasure;
    public uint IsUnlock;
    public uint IsAdd;
    public uint TreasureCost;
    public uint TimeCost;
    public uint IsCost;
    public uint ColdDown;
    public uint Price;
    public string ItemRecources;
    public string ItemIcon;
    public string TreasureMapIcon;
    public string ParamValue;
}
public class ItemCFG : BaseCFG
{
    public static Dictionary<string, ItemVo> items = new Dictionary<string, ItemVo>();

    private static ItemCFG _instance = new ItemCFG();
    public static ItemCFG Instance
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
            ItemVo temp_item = new ItemVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Name = binaryReader.ReadUInt32();
            temp_item.Description = binaryReader.ReadUInt32();
            temp_item.MapName = binaryReader.ReadUInt32();
            temp_item.Type = binaryReader.ReadUInt32();
            temp_item.SubType = binaryReader.ReadUInt32();
            temp_item.IconType = binaryReader.ReadUInt32();
            temp_item.IsTreasure = binaryReader.ReadUInt32();
            temp_item.IsUnlock = binaryReader.ReadUInt32();
            temp_item.IsAdd = binaryReader.ReadUInt32();
            temp_item.TreasureCost = binaryReader.ReadUInt32();
            temp_item.TimeCost = binaryReader.ReadUInt32();
            temp_item.IsCost = binaryReader.ReadUInt32();
            temp_item.ColdDown = binaryReader.ReadUInt32();
            temp_item.Price = binaryReader.ReadUInt32();
            // The four string fields come last in each record, so a record spans 60 fixed bytes
            // plus four variable-length strings.
            temp_item.ItemRecources = binaryReader.ReadString();
            temp_item.ItemIcon = binaryReader.ReadString();
            temp_item.TreasureMapIcon = binaryReader.ReadString();
            temp_item.ParamValue = binaryReader.ReadString();
            // A repeated Id makes Add throw.
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
