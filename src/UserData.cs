/*
 * Defines plain data records with default values. UserData groups player progress fields and
 * lists. DataNode is a general id/type/num/time record with an optional list of DataSlot, and
 * DataSlot pairs a slot index with an item id.
 */
using System.Collections.Generic;

public class UserData
{
	public int dataVersion = 1;
	public uint actorId = 1;
	public bool isSound = false;
	/// <summary>
	/// A new record starts with isDead and isGuide true and actorId 1.
	/// </summary>
	public bool isDead = true;
	public bool isGuide = true;
	public bool isAutoMagic = false;
	public bool isAutoJoystic = false;
	public bool isMusic = true;
	public int diamond = 0;
	public int level = 1;
	public int goldCoin = 0;
	public int world = 1;
	public int worldLevel = 1;
	public int stageRewardDiamond = 0;
	public int fencheng = 0;
	public uint currHp;
	public uint itemId;
	public uint surviveTime = 0;
	public uint monsterKill = 0;
	public uint relifeByAds = 0;
	public uint relifeByMoney = 0;
	public bool blackMarket = false;
	public uint currLevelType;
	public uint worldBossAppearRate;
	public List<uint> worlds = new List<uint>();
	public List<uint> elements = new List<uint>();
	public List<uint> levelType = new List<uint>();
	public List<uint> accessorys = new List<uint>();
	/// <summary>
	/// These lists hold DataNode entries, so each entry can carry a type, count, time or slots, not
	/// just an id.
	/// </summary>
	public List<DataNode> elementLevel = new List<DataNode>();
	public List<uint> worldKeys = new List<uint>();
	public List<uint> openWorldKeys = new List<uint>();
	public List<DataNode> searchTreasures = new List<DataNode>();
	public List<DataNode> worldLevels = new List<DataNode>();
	public List<DataNode> monsterDeathCount = new List<DataNode>();
	public List<DataNode> monsterDeathCountCopy = new List<DataNode>();
	public List<uint> treasureItems = new List<uint>();
	public List<uint> unlockItems = new List<uint>();
	public List<uint> unlockNewItems = new List<uint>();
	public List<uint> unlockActor = new List<uint>();
	public List<DataNode> unlockSlot = new List<DataNode>();
}

public class DataNode
{
	public uint id;
	public uint type;
	public uint num;
	public long time;
	public List<DataSlot> dataSlot = new List<DataSlot>();

	/// <summary>
	/// Each constructor sets only its listed fields and the rest keep their defaults, so new
	/// DataNode(5, 2) has type 0, time 0 and an empty dataSlot.
	/// </summary>
	public DataNode()
	{

	}
	public DataNode(uint id_, uint num_)
	{
		id = id_;
		num = num_;
	}
	/// <summary>
	/// A long third argument selects this overload and sets time, leaving num 0; a uint third
	/// argument selects the next overload, which sets num.
	/// </summary>
	public DataNode(uint id_, uint type_,long time_)
	{
		id = id_;
		type = type_;
		time = time_;
	}
	public DataNode(uint id_, uint type_, uint num_)
	{
		id = id_;
		type = type_;
		num = num_;
	}
}

public class DataSlot
{
	public int slot;
	public uint itemId;

	public DataSlot()
	{

	}
	/// <summary>
	/// Sets only slot; itemId stays 0.
	/// </summary>
	public DataSlot(int slot_)
	{
		slot = slot_;
	}
}
