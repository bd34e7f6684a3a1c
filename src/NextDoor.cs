/*
 * Runs a level-exit door that stays shut until a room condition is met, then lets the local player
 * leave. Each instance joins the shared doorList on Awake. The first one becomes mainDoor and
 * takes the main condition; later ones derive theirs from the main door's Difficulty. Start loads
 * sprites for the world, level type and direction, then closes the door. While enabled, room-entry
 * and monster-kill events check every regular room in MapRoom.roomDic. When condition type 7 or 1
 * is satisfied, UpdateStatus opens the door, and touching the opened trigger calls
 * MapManager.Enter once.
 */
using System.Collections.Generic;
using UnityEngine;

public class NextDoor : SceneBase
{
	public static NextDoor mainDoor;

	public GameObject door;

	public Collider2D trigger;

	public MapRoom mapRoom;

	public SpriteRenderer downf;

	public SpriteRenderer downr;

	public SpriteRenderer sidef;

	public SpriteRenderer sideb;

	public SpriteRenderer sider;

	public SpriteRenderer upff;

	public SpriteRenderer upfb;

	public SpriteRenderer upcr;

	public SpriteRenderer upb;

	public DoorDirectType directType;

	public LevelType levelType;

	public DoorConditionVo doorCondition;

	private bool isEnter;

	private bool isLoadTip;

	/// <summary>
	/// Static and shared by every door; entries are added in Awake and removed in OnDestroy.
	/// </summary>
	public static List<NextDoor> doorList = new List<NextDoor>();

	protected override void Awake()
	{
		doorList.Add(this);
		// Whichever door runs Awake first becomes main and announces its condition with a closed
		// status.
		if (mainDoor == null)
		{
			mainDoor = this;
			doorCondition = CommonUtil.GetNextDoorMainData();
			EventSystem.DispatchEvent(EventType.UpdateMainDoorStatus, new object[] { doorCondition, false });
		}
		else
		{
			// Reads mainDoor.doorCondition, so it relies on the main door having finished its own
			// Awake.
			doorCondition = CommonUtil.GetNextDoorOtherData(mainDoor.doorCondition.Difficulty, true);
		}
	}

	protected override void Start()
	{
		LoadRes();
		// Starts closed: the blocking object is shown and the trigger is disabled until a
		// condition opens it.
		UpdateStatus(false);
	}

	private void LoadRes()
	{
		string prefix = string.Empty;
		string door = string.Empty;
		// Names combine world, level type and direction; for Battle in world 2 facing Down, the
		// first name is "LevelGate-W2-Gate_Normal-W2_Gate_NormalDown_F". Any other level type
		// leaves prefix and door empty, giving "W2_Gate_Down_F".
		if (levelType == LevelType.Battle)
		{
			prefix = "LevelGate-W" + Singleton<MapManager>.Instance.currWorld + "-Gate_Normal-";
			door = "Normal";
		}
		else if (levelType == LevelType.Elite)
		{
			prefix = "LevelGate-W" + Singleton<MapManager>.Instance.currWorld + "-Gate_Elite-";
			door = "Elite";
		}
		else if (levelType == LevelType.Puzzle)
		{
			prefix = "LevelGate-W" + Singleton<MapManager>.Instance.currWorld + "-Gate_Puzzle-";
			door = "Puzzle";
		}
		else if (levelType == LevelType.Bonus)
		{
			prefix = "LevelGate-W" + Singleton<MapManager>.Instance.currWorld + "-Gate_Bonus-";
			door = "Bonus";
		}

		if (directType == DoorDirectType.Down)
		{
			// Loading is callback based, so each renderer gets its sprite only when its callback
			// runs.
			Singleton<ResourceManager>.Instance.LoadCommonIcon(prefix + "W" + Singleton<MapManager>.Instance.currWorld + "_Gate_" + door + "Down_F", delegate(Sprite sprite)
			{
				downf.sprite = sprite;
			});
			Singleton<ResourceManager>.Instance.LoadCommonIcon(prefix + "W" + Singleton<MapManager>.Instance.currWorld + "_Gate_" + door + "Down_R", delegate(Sprite sprite)
			{
				downr.sprite = sprite;
			});
		}
		else if (directType == DoorDirectType.Side)
		{
			Singleton<ResourceManager>.Instance.LoadCommonIcon(prefix + "W" + Singleton<MapManager>.Instance.currWorld + "_Gate_" + door + "Side_F", delegate(Sprite sprite)
			{
				sidef.sprite = sprite;
			});
			Singleton<ResourceManager>.Instance.LoadCommonIcon(prefix + "W" + Singleton<MapManager>.Instance.currWorld + "_Gate_" + door + "Side_B", delegate(Sprite sprite)
			{
				sideb.sprite = sprite;
			});
			Singleton<ResourceManager>.Instance.LoadCommonIcon(prefix + "W" + Singleton<MapManager>.Instance.currWorld + "_Gate_" + door + "Side_R", delegate(Sprite sprite)
			{
				sider.sprite = sprite;
			});
		}
		else if (directType == DoorDirectType.Up)
		{
			Singleton<ResourceManager>.Instance.LoadCommonIcon(prefix + "W" + Singleton<MapManager>.Instance.currWorld + "_Gate_" + door + "UpF_F", delegate(Sprite sprite)
			{
				upff.sprite = sprite;
			});
			Singleton<ResourceManager>.Instance.LoadCommonIcon(prefix + "W" + Singleton<MapManager>.Instance.currWorld + "_Gate_" + door + "UpF_B", delegate(Sprite sprite)
			{
				upfb.sprite = sprite;
			});
			Singleton<ResourceManager>.Instance.LoadCommonIcon(prefix + "W" + Singleton<MapManager>.Instance.currWorld + "_Gate_" + door + "UpC_R", delegate(Sprite sprite)
			{
				upcr.sprite = sprite;
			});
			Singleton<ResourceManager>.Instance.LoadCommonIcon(prefix + "W" + Singleton<MapManager>.Instance.currWorld + "_Gate_" + door + "Up_B", delegate(Sprite sprite)
			{
				upb.sprite = sprite;
			});
		}
	}

	protected override void OnEnable()
	{
		// Handlers are attached only while enabled, so a disabled door ignores both events.
		EventSystem.AddEvent(EventType.EnterInRoom, OnEnterInRoom);
		EventSystem.AddEvent(EventType.KillRoomMonster, OnKillRoomMonster);
	}

	protected override void OnDisable()
	{
		EventSystem.RemoveEvent(EventType.EnterInRoom, OnEnterInRoom);
		EventSystem.RemoveEvent(EventType.KillRoomMonster, OnKillRoomMonster);
	}

	public void OnEnterInRoom(EventData data)
	{
		// The tip appears only when the entered room is this door's own room; the condition check
		// below runs for any room.
		if (data.data == (object)mapRoom)
		{
			LoadTip();
		}

		// Type 7 opens the door once every room except Hide and Door rooms has been entered.
		if (doorCondition.Type != 7)
		{
			return;
		}

		bool allEntered = true;
		// Stops at the first unentered room; if no regular rooms exist, allEntered stays true and
		// the door opens.
		foreach (KeyValuePair<int, MapRoom> item in MapRoom.roomDic)
		{
			if (item.Value.type == RoomType.Hide || item.Value.type == RoomType.Door)
			{
				continue;
			}

			if (!item.Value.isEnter)
			{
				allEntered = false;
				break;
			}
		}

		if (allEntered)
		{
			UpdateStatus(true);
		}
	}

	private void LoadTip()
	{
		// The flag is set even for Boss doors, so the tip is created at most once and never for
		// Boss.
		if (!isLoadTip)
		{
			isLoadTip = true;
			if (levelType != LevelType.Boss)
			{
				Singleton<ResourceManager>.Instance.LoadGUI("DoorTip", delegate (GameObject doorTip)
				{
					// The tip is placed under HeadRoot.root and follows this door's transform.
					Object.Instantiate(doorTip, HeadRoot.root).GetComponent<DoorTip>().SetTarget(base.transform, levelType);
				});
			}
		}
	}

	public void OnKillRoomMonster(EventData data)
	{
		// Type 1 needs every regular room both entered and emptied of enemies, checked on each
		// kill event.
		if (doorCondition.Type != 1)
		{
			return;
		}

		bool allCleared = true;
		foreach (KeyValuePair<int, MapRoom> item in MapRoom.roomDic)
		{
			if (item.Value.type == RoomType.Hide || item.Value.type == RoomType.Door)
			{
				continue;
			}

			if (!item.Value.isEnter || item.Value.enemys.Count > 0)
			{
				allCleared = false;
				break;
			}
		}

		if (allCleared)
		{
			UpdateStatus(true);
		}
	}

	public void UpdateStatus(bool open)
	{
		// Opening hides the blocking object and enables the trigger; closing does the reverse.
		door.SetActive(!open);
		trigger.enabled = open;
		// Only the main door reports opening; its closed status was already sent from Awake.
		if (open && mainDoor == this)
		{
			EventSystem.DispatchEvent(EventType.UpdateMainDoorStatus, new object[] { doorCondition, true });
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		Player player = collision.GetComponent<Player>();
		// isEnter is set for any Player, so only the first Player contact is handled, and Enter is
		// called only if that player's uid matches NetProxy.userId.
		if (!(player == null) && !isEnter)
		{
			isEnter = true;
			if (player.uid == NetProxy.userId)
			{
				Singleton<MapManager>.Instance.Enter((uint)levelType);
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Clearing the static reference lets a door that wakes later become the main door.
		if (mainDoor == this)
		{
			mainDoor = null;
		}

		doorList.Remove(this);
	}
}
