/*
 * Loads world level config rows from a binary stream. Read takes a record count, reads each
 * record's fields in a fixed order, and stores each record in the static items dictionary under
 * the key "WorldId_Level".
 */
using System.IO;
using System.Collections.Generic;

public class WorldLevelCFG : BaseCFG
{
	private static WorldLevelCFG _instance = new WorldLevelCFG();
	public  static WorldLevelCFG Instance { get { return _instance; } }
	public WorldLevelCFG() { }
	public static Dictionary<string, WorldLevelVo> items = new Dictionary<string, WorldLevelVo>();
	public override void Read(BinaryReader binaryReader)
	{
		// The field reads below must match the file's layout exactly; strings use BinaryReader's
		// length-prefixed format, and HpBoost and DmgBoost are 4-byte floats.
		int count = binaryReader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			WorldLevelVo vo = new WorldLevelVo();
			vo.WorldId = binaryReader.ReadUInt32();
			vo.Level = binaryReader.ReadUInt32();
			vo.Desc = binaryReader.ReadString();
			vo.ClearDiamond = binaryReader.ReadUInt32();
			vo.RewardDiamond = binaryReader.ReadUInt32();
			vo.ChestPoor = binaryReader.ReadUInt32();
			vo.ChestNormal = binaryReader.ReadUInt32();
			vo.ChestRare = binaryReader.ReadUInt32();
			vo.CrateDrop = binaryReader.ReadUInt32();
			vo.BattleNum = binaryReader.ReadString();
			vo.EliteNum = binaryReader.ReadString();
			vo.PuzzleNum = binaryReader.ReadString();
			vo.BonusNum = binaryReader.ReadString();
			vo.BattleLevel = binaryReader.ReadString();
			vo.EliteLevel = binaryReader.ReadString();
			vo.PuzzleLevel = binaryReader.ReadString();
			vo.BonusLevel = binaryReader.ReadString();
			vo.BattleRoom = binaryReader.ReadString();
			vo.BattleCage = binaryReader.ReadString();
			vo.EliteRoom = binaryReader.ReadString();
			vo.EliteCage = binaryReader.ReadString();
			vo.HpBoost = binaryReader.ReadSingle();
			vo.DmgBoost = binaryReader.ReadSingle();
			// The key is "WorldId_Level", e.g. world 2 level 5 is "2_5". Dictionary.Add throws on
			// a duplicate key, so each world and level pair may appear only once.
			items.Add(vo.WorldId.ToString() + "_" + vo.Level.ToString(), vo);
		}
	}
}
