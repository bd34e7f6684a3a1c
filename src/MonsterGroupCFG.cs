/*
 * Reads monster group rows from a binary stream into a static dictionary keyed by Id as text. Each
 * row is an Id, a Level and a Monsters string stored as read.
 */
using System.Collections.Generic;
using System.IO;

public class MonsterGroupVo
{
    public uint Id;
    public uint Level;
    public string Monsters;
}
public class MonsterGroupCFG : BaseCFG
{
    public static Dictionary<string, MonsterGroupVo> items = new Dictionary<string, MonsterGroupVo>();

    private static MonsterGroupCFG _instance = new MonsterGroupCFG();
    public static MonsterGroupCFG Instance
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
            MonsterGroupVo temp_item = new MonsterGroupVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Level = binaryReader.ReadUInt32();
            temp_item.Monsters = binaryReader.ReadString();
            // Level is not part of the key, so two rows with the same Id but different Levels make
            // Add throw.
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
