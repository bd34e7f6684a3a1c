/*
 * Reads player level rows from a binary stream into a static dictionary whose key joins Id and
 * Level with an underscore, so one Id can have one row per level. Fields alternate between
 * unsigned integers and strings in the order declared in PlayerVo.
 */
using System.Collections.Generic;
using System.IO;

public class PlayerVo
{
    public uint Id;
    public uint Level;
    public string Dialogue;
    public uint GetEnergyPreSec;
    public string SpEnergy;
    public uint UnlockType;
    public string UnlockValue;
}
public class PlayerCFG : BaseCFG
{
    public static Dictionary<string, PlayerVo> items = new Dictionary<string, PlayerVo>();

    private static PlayerCFG _instance = new PlayerCFG();
    public static PlayerCFG Instance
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
            PlayerVo temp_item = new PlayerVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Level = binaryReader.ReadUInt32();
            temp_item.Dialogue = binaryReader.ReadString();
            temp_item.GetEnergyPreSec = binaryReader.ReadUInt32();
            temp_item.SpEnergy = binaryReader.ReadString();
            temp_item.UnlockType = binaryReader.ReadUInt32();
            temp_item.UnlockValue = binaryReader.ReadString();
            // Example: Id 2 and Level 10 give key "2_10". A repeated pair makes Add throw.
            items.Add(temp_item.Id.ToString() + "_" + temp_item.Level.ToString(), temp_item);
        }
    }
}
