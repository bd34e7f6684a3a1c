using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class MapManager : Singleton<MapManager> {

	/// <summary>
	/// Progress is tracked on three levels: currLevel keys LevelCFG, currWorld keys WorldCFG, and
	/// currWorld with currWorldLevel form WorldLevelCFG keys such as "3_2"; the Vo fields below
	/// cache the matching config rows after each Enter* call.
	/// </summary>
	public uint currLevel = 0;
	public uint currWorld;
	public uint currWorldLevel;
	public LevelVo currLevelVo;
	public WorldVo currWorldVo;
	public WorldLevelVo currWorldLevelVo;
	public SceneVo currSceneVo;
	/// <summary>
	/// During EnterScene generation this is the room the next one is chained from; in single-room
	/// scenes it is the only room. CheckLevel reads its boss list and CreateActor reads its type.
	/// </summary>
	public MapRoom currRoom = null;
	/// <summary>
	/// Latch that keeps CheckLevel from acting twice in one boss scene; Clear resets it.
	/// </summary>
	public bool levelOver = false;
	/// <summary>
	/// Set by the roll in CreateScene and read by Enter(levelType) to decide whether
	/// WorldBossAppearRate grows or drops to 0.
	/// </summary>
	public bool isAppearBoss = false;
	public SceneType sceneType = SceneType.Login; // 0主   1小关
	public LevelType currLevelType;
	/// <summary>
	/// Every room of the current generated level in placement order, birth room first; the
	/// teleport-room search walks it backward, so order matters.
	/// </summary>
	public List<MapRoom> allRoomList = new List<MapRoom>();

	public static int mapSizeX = 0;
	public static int mapSizeY = 0;
	public Dictionary<uint, uint> actorLevel = new Dictionary<uint, uint>();
	/// <summary>
	/// Merged tile map of all rooms, keyed by global cell as x * 1000 + y; cell (112, 105) has key
	/// 112105. Keys stay distinct only while y lies in 0..999.
	/// </summary>
	public Dictionary<int, MapResourceItem> mapGird = new Dictionary<int, MapResourceItem>();
	/// <summary>
	/// Doors recorded by SetDoor during generation and instantiated at the end of the CreateScene
	/// coroutine; Clear empties it.
	/// </summary>
	private List<MapRoomDoor> mapRoomDoorList = new List<MapRoomDoor>();

	/// <summary>
	/// Chooses between boss room and normal level by asking whether the next world level exists:
	/// with currWorld 3 and currWorldLevel 5, a missing key "3_6" means level 5 is the last one and
	/// is played as the boss room.
	/// </summary>
	public void Enter () {
		if (!WorldLevelCFG.items.ContainsKey (currWorld + "_" + (currWorldLevel + 1))) {
			EnterBoss(currLevel, currWorld, currWorldLevel);
		} else {
			EnterScene (currLevel, currWorld, currWorldLevel, NetProxy.shortInfo.CurrLevelType);
		}
	}

	/// <summary>
	/// Called when leaving the current scene; levelType is only forwarded in the NetSend.EnterScene
	/// request. From Home it starts the saved run. Otherwise it banks hp and survival time, updates
	/// the per-run counters, and then moves to the next world level, the next level, or ends the
	/// run with the victory window.
	/// </summary>
	public void Enter (uint levelType) {
		Singleton<AudioManager>.Instance.Play (AudioCFG.items ["2001"].Value);

		if (sceneType == SceneType.Home) {
			// Leaving Home for the first time after the guide ends the guide on the server and
			// reports how long it took.
			if (NetProxy.gameInfo.IsGuide) {
				NetSend.GuideOver ();
				NetProxy.gameInfo.IsGuide = false;
				ReportManager.ReportGuideTime (Time.time - DataManager.guideStartTime);
			}	
			GameData.FreshNewAccessorys ();
			Enter ();
		} else {
			// Survive time is accumulated in whole seconds since surviveStartTime, and the start
			// time is reset so the next scene counts from now.
			NetProxy.shortInfo.RoleHp = GameData.myData.currHp;
			NetProxy.shortInfo.SurviveTime += (uint)Time.time - GameData.surviveStartTime;
			GameData.surviveStartTime = (uint)Time.time;
			if (sceneType == SceneType.Level) {
				// Each finished normal level appends its type to the history that CreateScene
				// later passes to CommonUtil.GetLeveType. The boss appearance rate grows by
				// ParameterCFG entry 21 after every level without a boss and drops to 0 once one
				// appeared.
				NetProxy.shortInfo.LevelType.Add((uint)currLevelType);
				NetProxy.shortInfo.WorldBossAppearRate = (uint)(isAppearBoss ? 0 : NetProxy.shortInfo.WorldBossAppearRate + uint.Parse(ParameterCFG.items["21"].Value));
			} else if (sceneType == SceneType.Boss) {
				// Beating the boss room resets the run-level counters for the next world and sends
				// the world level's RewardDiamond.
				Singleton<AudioManager>.Instance.Play (AudioCFG.items ["2016"].Value);
				NetProxy.shortInfo.CurrLevelType = 1;
				NetProxy.shortInfo.LevelType.Clear ();
				NetProxy.shortInfo.WorldBossAppearRate = 0;
                NetSend.LevelRewardDiamond(currWorldLevelVo.RewardDiamond);
			}

			// Three outcomes: the next world level in the same world, the next level with its
			// world taken from shortInfo.Worlds, or a wrap-around to 1/1/1 with the victory
			// window.
			if (WorldLevelCFG.items.ContainsKey (currWorld + "_" + (currWorldLevel + 1))) {
				currWorldLevel++;
				NetSend.EnterScene (currLevel, currWorld, currWorldLevel, levelType, UnityEngine.Random.Range(0, 100000));
				if (!NetProxy.isMultPlayer) {
					NetProxy.shortInfo.WorldLevel = currWorldLevel;
				}
			} else if (currLevel < LevelCFG.items.Count - 1 || ((currLevel == LevelCFG.items.Count - 1) && (NetProxy.isMultPlayer ? NetProxy.usedWorldKeys.Count >= (WorldCFG.items.Count - 1) : NetProxy.gameInfo.UsedWorldKeys.Count >= (WorldCFG.items.Count - 1)))) {
				currLevel++;
				// Level n reads Worlds[n - 1] after the increment, so moving to level 2 reads
				// index 1.
				currWorld = NetProxy.shortInfo.Worlds[(int)currLevel - 1];
				currWorldLevel = 1;
				NetSend.EnterScene (currLevel, currWorld, currWorldLevel, levelType, UnityEngine.Random.Range(0, 100000));
				if (!NetProxy.isMultPlayer) {
					NetProxy.shortInfo.Level = currLevel;
					NetProxy.shortInfo.World = currWorld;
					NetProxy.shortInfo.WorldLevel = currWorldLevel;	
				}
			} else {
				currLevel = 1;
				currWorld = 1;
				currWorldLevel = 1;
				NetProxy.shortInfo.Level = currLevel;
				NetProxy.shortInfo.World = currWorld;
				NetProxy.shortInfo.WorldLevel = currWorldLevel;
				ReportManager.ReportWorldTime (NetProxy.shortInfo.SurviveTime);
				GameData.surviveTime = NetProxy.shortInfo.SurviveTime;
				Singleton<WindowManager>.Instance.OpenWindow ("LevelResultDetailView", LevelResultEnum.Victory);
			}
		}
		// In single player the updated progress is pushed to the server; MonsterKillsLevel is
		// cleared in both modes so the next scene counts kills from zero.
		if (!NetProxy.isMultPlayer) {
			NetSend.SetShortInfo (NetProxy.shortInfo);	
		}
		NetProxy.shortInfo.MonsterKillsLevel.Clear ();
	}

	/// <summary>
	/// Tears the run down completely: Clear drops scene state, network room state and per-run info
	/// are reset, and the coroutine then loads the home map.
	/// </summary>
	public void EnterHome () {
		Clear ();
		NetProxy.isStarting = false;
		NetProxy.isMultPlayer = false;
		NetSend.LeaveRoom ();
		NewspaperView.isNewTip = true;
		NetProxy.ResetShortInfo ();
		GameData.myData.Reset ();
		sceneType = SceneType.Home;
		Singleton<CameraManager>.Instance.ShowSkyBox (true);
		Singleton<CameraManager>.Instance.ShowCameraEffect ();
		StartCoroutine (EnterHome_ ());
	}

	/// <summary>
	/// Waits for the Map scene, then builds one room from either the guide scene or the city asset
	/// through the single-room CreateScene. The room is created before the asset loads because
	/// CreateScene works on currRoom.
	/// </summary>
	IEnumerator EnterHome_() {
		UICamera.Instance.raduis = 0;
		AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("Map");
		yield return operation;
		currRoom = new MapRoom (RoomType.None, 20, 20);
		Singleton<ResourceManager>.Instance.LoadMapScene (NetProxy.gameInfo.IsGuide ? "GuideScene" : "City1", scene => {
			Singleton<ResourceManager>.Instance.LoadConfig (ab => {
				CreateScene (ab.LoadAsset<MapSceneAsset> (NetProxy.gameInfo.IsGuide ? "GuideScene" : "City1.asset"));
				currRoom.CreateAppoint ();
				if (!NetProxy.gameInfo.IsGuide) {
					Singleton<EnterHomeMove>.Instance.MoveAndShow ();
				}
				// The main UI and music start only once the loading screen has faded.
				Singleton<Loading>.Instance.FadeDisable (() => {
					Singleton<WindowManager>.Instance.OpenWindow ("MainUI");
					//播放背景音乐
					Singleton<AudioManager>.Instance.musicAudioPlayer.Play (AudioCFG.items ["1003"].Value);
					Singleton<AudioManager>.Instance.musicAudioPlayer.Play2 (AudioCFG.items ["1004"].Value,true);
				});
			});
		});
	}

	/// <summary>
	/// Generates a normal level. It stores the config rows for level, world and world level; then,
	/// inside the asset-bundle callback, it picks monster pools and a room count for the level
	/// type, chains rooms from a random birth room, adds an optional hidden room and a teleport
	/// room, and starts the CreateScene coroutine. A levelType of 0 is treated as Battle.
	/// </summary>
	public void EnterScene (uint level, uint world, uint worldLevel, uint levelType) {
		Clear ();
		currLevel = level;
		currWorld = world;
		currWorldLevel = worldLevel;
		NetProxy.shortInfo.WorldLevel = currWorldLevel;
		currLevelVo = LevelCFG.items [currLevel.ToString ()];
		currWorldVo = WorldCFG.items [currWorld.ToString()];
		currWorldLevelVo = WorldLevelCFG.items [currWorld + "_" + currWorldLevel];
		NetProxy.shortInfo.CurrLevelType = levelType;

		GameData.surviveStartTime = (uint)Time.time;

		Singleton<ResourceManager>.Instance.LoadConfig (ab => {
			int levelNum = 0;
			string levelName = string.Empty;
			List<string> normalMonster = new List<string>();
			List<string> cageMonster = new List<string>();

			currLevelType = levelType == 0 ? LevelType.Battle : (LevelType)levelType;

			// Each type reads its own room-list string and a "min,max" room count; Puzzle and
			// Bonus reuse the Battle monster pools. Normal groups are comma-separated ids, while
			// cage entries are '|'-separated lists of comma-separated ids. levelNum uses max + 1
			// as the upper bound, so "5,7" becomes Range(5, 8).
			if (currLevelType == LevelType.Battle) {
				normalMonster = currWorldLevelVo.BattleRoom.Split (',').ToList ();
				cageMonster = currWorldLevelVo.BattleCage.Split ('|').ToList ();
				levelName = currWorldLevelVo.BattleLevel;
				string[] battleNum = currWorldLevelVo.BattleNum.Split (',');
				levelNum = MathUtil.Range (int.Parse (battleNum [0]), int.Parse (battleNum [1]) + 1, MathRandomEnum.Map);
			} else if (currLevelType == LevelType.Elite) {
				normalMonster = currWorldLevelVo.EliteRoom.Split (',').ToList ();
				cageMonster = currWorldLevelVo.EliteCage.Split ('|').ToList ();
				levelName = currWorldLevelVo.EliteLevel;
				string[] eliteNum = currWorldLevelVo.EliteNum.Split (',');
				levelNum = MathUtil.Range (int.Parse (eliteNum [0]), int.Parse (eliteNum [1]) + 1, MathRandomEnum.Map);
			} else if (currLevelType == LevelType.Puzzle) {
				normalMonster = currWorldLevelVo.BattleRoom.Split (',').ToList ();
				cageMonster = currWorldLevelVo.BattleCage.Split ('|').ToList ();
				levelName = currWorldLevelVo.PuzzleLevel;
				string[] battleNum = currWorldLevelVo.PuzzleNum.Split (',');
				levelNum = MathUtil.Range (int.Parse (battleNum [0]), int.Parse (battleNum [1]) + 1, MathRandomEnum.Map);
			} else if (currLevelType == LevelType.Bonus) {
				normalMonster = currWorldLevelVo.BattleRoom.Split (',').ToList ();
				cageMonster = currWorldLevelVo.BattleCage.Split ('|').ToList ();
				levelName = currWorldLevelVo.BonusLevel;
				string[] battleNum = currWorldLevelVo.BonusNum.Split (',');
				levelNum = MathUtil.Range (int.Parse (battleNum [0]), int.Parse (battleNum [1]) + 1, MathRandomEnum.Map);
			}

			// The birth room is a random type-1 resource of this world. It roots the chain and is
			// added to allRoomList first, so later overlap checks include it.
			List<WorldMapResVo> startRooms = WorldMapResCFG.items.Where (o => o.World == currWorld && o.Type == 1).ToList();
			currRoom = new MapRoom (RoomType.Birth, 100, 100);
			currRoom.worldMapResVo = startRooms [MathUtil.Range (0, startRooms.Count, MathRandomEnum.Map)];
			currRoom.LoadAsset (ab.LoadAsset<MapSceneAsset> (currRoom.worldMapResVo.ResName + ".asset"), true);
			allRoomList.Add (currRoom);

			// randomLevel is a multiset of room type ids still to place; each placed room removes
			// one copy of its type.
			List<uint> randomLevel = RandomRoom (levelName, levelNum);

			//最多尝试20次生成房间，隐藏房间最后再生成
			int tryCount = 20;
			// List.Remove takes out one occurrence of type 8 and reports whether it existed, so at
			// most one hidden room is placed, and it is attached after the main chain.
			bool needHiddenRoom = randomLevel.Remove (8);
			// Each success continues the chain from the new room and links it to any room it
			// already touches; a failure retries from the same room. The 20 attempts count
			// successes and failures alike, so unplaced types are dropped and a level can end up
			// with fewer rooms than levelNum.
			for (; randomLevel.Count > 0 && tryCount > 0; tryCount--) {
				MapRoom newRoom = RandRoom (currRoom, randomLevel, normalMonster, cageMonster, allRoomList, ab);
				if (newRoom != null) {
					currRoom = newRoom;
					OpenDoor (currRoom, allRoomList);
					randomLevel.Remove (currRoom.worldMapResVo.Type);
				}
			}
			if (needHiddenRoom) {
				randomLevel.Clear ();
				randomLevel.Add (8);
				// The hidden room hangs off the last chained room and is never passed to OpenDoor,
				// so its only door is the one RandRoom records, with type 1.
				RandRoom (currRoom, randomLevel, normalMonster, cageMonster, allRoomList, ab);
			}

			//从最后一个房间往前尝试生成传送房
			randomLevel.Clear ();
			// Type 98 is the teleport room. Hidden rooms and door rooms are never used as its
			// parent, and the first room that accepts it ends the search; if none does,
			// CreateScene logs an error later.
			randomLevel.Add (98);
			for (int i = allRoomList.Count - 1; i > -1; i--) {
				if (allRoomList [i].type == RoomType.Hide || allRoomList [i].type == RoomType.Door) {
					continue;
				}
				if (RandRoom (allRoomList [i], randomLevel, normalMonster, cageMonster, allRoomList, ab) != null) {
					break;
				}
			}
			StartCoroutine (CreateScene (allRoomList, ab));
		});
	}

	/// <summary>
	/// Turns the generated layout into the live map once the Map scene has finished loading: it
	/// merges tiles into mapGird, opens doors, places the exit portal, rolls the world boss, adds
	/// borders, sets grids, and instantiates rooms and doors before fading in.
	/// </summary>
	IEnumerator CreateScene(List<MapRoom> allRoomList, AssetBundle ab) {
		sceneType = SceneType.Level;
		Singleton<CameraManager>.Instance.ShowSkyBox (false);
		Singleton<CameraManager>.Instance.ShowCameraEffect ();
		GameData.surviveStartTime = (uint)Time.time;
        AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("Map");
		while (!operation.isDone) {
			yield return null;
		}
		ClearPath ();
		mapGird.Clear ();
		int count = allRoomList.Count;
		MapResourceItem pathResourceItem = null;
        MapResourceItem borderResourceItem = null;

		for (int i = 0; i < count; i++) {
			MapRoom room = allRoomList [i];
			// Only the Floor1 layer feeds the merged grid. Each posList entry packs a room-local
			// cell as x * 1000 + y, and adding the room offset gives the global key: 12005 in a
			// room at offset (100, 100) becomes x 112, y 105 and key 112105. Where rooms share a
			// cell, the earlier room in allRoomList keeps it.
			int index = room.mapPrefabAsset.layers.IndexOf (MapEditorSortLayer.Floor1);
			MapLayerItem item = room.mapPrefabAsset.layerItems [index];
			int itemCount = item.items.Count;
			for (int j = 0; j < itemCount; j++) {
				// The first path tile and the first non-path tile met across all rooms become the
				// templates for every door opening and every border tile.
				if (pathResourceItem == null && item.items [j].isPath) {
					pathResourceItem = item.items [j];
				}
				if (borderResourceItem == null && !item.items [j].isPath) {
					borderResourceItem = item.items [j];
				}
				int x = item.posList [j] / 1000;
				int y = item.posList [j] % 1000;
				int index1 = (x + room.offsetX) * 1000 + (y + room.offsetY);
				if (!mapGird.ContainsKey (index1)) {
					mapGird.Add (index1, item.items [j]);
				}
			}
		}

		// Doors are opened for every room before any border is added, so AddBoder and SetGrid
		// later work on a grid that already contains all openings.
		for (int i = 0; i < count; i++) {
			allRoomList [i].OpenDoor (pathResourceItem, mapGird);
		}

		//创建传送阵
		List<int> iList = new List<int> ();
		for (int i = 0; i < count; i++) {
			iList.Add (i);
		}
		// Exit choices come from the run's level-type history plus the current type. When the
		// world level after next is missing, the next one is the boss, so only Boss is offered:
		// with world levels 1 to 5 defined, standing on 4 makes "world_6" absent.
		List<uint> levelTypes = new List<uint> (NetProxy.shortInfo.LevelType);
		levelTypes.Add ((uint)currLevelType);
		List<LevelType> levels = CommonUtil.GetLeveType (levelTypes);
		if (!WorldLevelCFG.items.ContainsKey (currWorld + "_" + (currWorldLevel + 2))) {
			levels.Clear ();
			levels.Add (LevelType.Boss);
		}
		// The exit portal goes into the teleport room, looked up by its Door type.
		MapRoom doorRoom = CommonUtil.GetRoom (allRoomList, RoomType.Door);
		if (doorRoom != null) {
			doorRoom.OpenNextDoor (pathResourceItem, mapGird, levels);
		} else {
			Debug.LogError("找不到传送房");
		}

		//战役、精英战役额外添加一个基佬怪
		if (currLevelType == LevelType.Battle || currLevelType == LevelType.Elite) {
			// WorldBossAppearRate is compared against a draw from 0 to 10000, so it acts as parts
			// per 10000. A hit puts one random monster from a world-specific or world-0 WorldBoss
			// group into one random Normal room. Without a Normal room or a group config the flag
			// is cleared, so Enter(levelType) grows the rate again.
			isAppearBoss = MathUtil.Range(0, 10000, MathRandomEnum.Map) < NetProxy.shortInfo.WorldBossAppearRate;
			if (isAppearBoss) {
				List<MapRoom> normalRooms = allRoomList.Where(r => r.type == RoomType.Normal).ToList();
				if (normalRooms.Count > 0) {
					List<WorldBossVo> temp = WorldBossCFG.items.Where(o => o.WorldId == 0 || o.WorldId == currWorld).ToList();
					uint groupId = temp[MathUtil.Range(0, temp.Count, MathRandomEnum.Map)].Id;
					if (MonsterGroupCFG.items.ContainsKey (groupId.ToString ())) {
						List<string> boss = MonsterGroupCFG.items [groupId.ToString ()].Monsters.Split (',').ToList ();
						normalRooms[MathUtil.Range(0, normalRooms.Count, MathRandomEnum.Map)].worldBossId = uint.Parse(boss [MathUtil.Range (0, boss.Count, MathRandomEnum.Map)]);
					} else {
						isAppearBoss = false;
					}
				} else {
					isAppearBoss = false;
				}
			}
		} else {
			isAppearBoss = false;
		}

		for (int i = 0; i < count; i++) {
			allRoomList [i].AddBoder (borderResourceItem, mapGird);
		}
		
		for (int i = 0; i < count; i++) {
			allRoomList [i].SetGrid (mapGird);
		}

		// Rooms are instantiated only after their borders and grids are final.
		for (int i = 0; i < allRoomList.Count; i++) {
			allRoomList [i].CreateScene ();
		}

		//创建房间之间的门
		for (int i = 0; i < mapRoomDoorList.Count; i++) {
			MapRoomDoor roomDoor = mapRoomDoorList [i];
			// SetDoor stored the door half a cell inside the edge, so the + 0.5 in GetPos puts it
			// exactly on the boundary: edge 1 of a room at y 100 with height 10 is stored at 109.5
			// and drawn at 110 * textSize.
			Vector2 pos = GetPos (roomDoor.pos);
			// Doors on edges 1 and 2 use horizontal prefabs and doors on edges 3 and 4 use
			// vertical ones, with the world number appended: a normal door on edge 3 in world 2
			// loads "MapDoorV2", a hidden one "MapHideDoorV2". roomDoor and pos are declared
			// inside the loop, so each asynchronous callback keeps its own door.
			Singleton<ResourceManager>.Instance.LoadMapItem (roomDoor.type == 0 ? (roomDoor.direct == 1 || roomDoor.direct == 2 ? "MapDoorH" : "MapDoorV") + Singleton<MapManager>.Instance.currWorld : (roomDoor.direct == 1 || roomDoor.direct == 2 ? "MapHideDoorH" : "MapHideDoorV") + Singleton<MapManager>.Instance.currWorld, door => {
				UnityEngine.Object.Instantiate (door, pos, Quaternion.identity).GetComponent<Door> ().SetData (roomDoor);
			});
		}

		// EnterLevel is dispatched only after the fade, when rooms, doors and the boss pick are
		// all in place.
		Singleton<Loading>.Instance.FadeDisable (() => {
			Singleton<WindowManager>.Instance.OpenWindow ("MainUI");
			EventSystem.DispatchEvent (EventType.EnterLevel, null);
			Singleton<AudioManager>.Instance.musicAudioPlayer.Play (currWorldVo.StartMusic);
			Singleton<AudioManager>.Instance.musicAudioPlayer.Play2 (currWorldVo.LoopMusic,true);
		});
	}

	/// <summary>
	/// Like EnterScene, but for the world's single boss room. Setting sceneType to Boss is what
	/// lets CheckLevel act, and the room is built in CreateBoss after the Map scene loads.
	/// </summary>
	public void EnterBoss (uint level, uint world, uint worldLevel) {
		Clear ();
		currLevel = level;
		currWorld = world;
		currWorldLevel = worldLevel;
		NetProxy.shortInfo.WorldLevel = currWorldLevel;
		currLevelVo = LevelCFG.items [currLevel.ToString ()];
		currWorldVo = WorldCFG.items [currWorld.ToString ()];
		currWorldLevelVo = WorldLevelCFG.items [currWorld + "_" + currWorldLevel];
		Clear ();
		sceneType = SceneType.Boss;
		Singleton<CameraManager>.Instance.ShowSkyBox (false);
		Singleton<CameraManager>.Instance.ShowCameraEffect ();
		GameData.surviveStartTime = (uint)Time.time;
		StartCoroutine (CreateBoss ());
	}

	/// <summary>
	/// The boss room is the world's type-99 resource. SingleOrDefault allows at most one such entry
	/// per world; with none, worldMapResVo is null and the ResName access throws. After the build,
	/// an EnterBossRoomAddHP decoration heals by its Parameter1 and shows its effect for one
	/// second.
	/// </summary>
	IEnumerator CreateBoss() {
		AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("Map");
		yield return operation;
		Singleton<ResourceManager>.Instance.LoadConfig (ab => {
			currRoom = new MapRoom (RoomType.Boss, 100, 100);
			currRoom.worldMapResVo = WorldMapResCFG.items.Where (o => o.World == currWorld && o.Type == 99).SingleOrDefault ();
			CreateScene (ab.LoadAsset<MapSceneAsset> (currRoom.worldMapResVo.ResName + ".asset"));
			//进入boss房间加血
			DecorationVo decoration = ItemUtil.IsHaveDecorationType (DecorationType.EnterBossRoomAddHP, GameData.myself);
			if (decoration != null) {
				GameData.myself.AddHp (uint.Parse (decoration.Parameter1));
				if (decoration.FxRes != string.Empty) {
					Singleton<ResourceManager>.Instance.LoadEffect (decoration.FxRes, effect => {
						UnityEngine.Object.Destroy (UnityEngine.Object.Instantiate (effect, GameData.myself.transform.position, Quaternion.identity), 1f);
					});
				}
			}
			Singleton<Loading>.Instance.FadeDisable (() => {
				Singleton<WindowManager>.Instance.OpenWindow ("MainUI");
				EventSystem.DispatchEvent (EventType.EnterLevel, null);
				Singleton<AudioManager>.Instance.musicAudioPlayer.Play (currWorldVo.BossStartMusic);
				Singleton<AudioManager>.Instance.musicAudioPlayer.Play2 (currWorldVo.BossLoopMusic, true);
			});
		});
	}

	/// <summary>
	/// Builds a random Type 1 SceneCFG scene as a single Challenge room; FindPath drops its
	/// expansion cap in this scene type.
	/// </summary>
	public void EnterChallenge () {
		Clear ();
		sceneType = SceneType.Challenge;
		GameData.surviveStartTime = (uint)Time.time;
		Singleton<CameraManager>.Instance.ShowSkyBox (false);
		Singleton<CameraManager>.Instance.ShowCameraEffect ();
		StartCoroutine (CreateChallenge ());
	}

	IEnumerator CreateChallenge() {
		AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("Map");
		yield return operation;
		Singleton<ResourceManager>.Instance.LoadConfig (ab => {
			List<SceneVo> scenes = SceneCFG.items.Where (o => o.Type == 1).ToList ();
			currSceneVo = scenes [MathUtil.Range (0, scenes.Count, MathRandomEnum.Map)];
			currRoom = new MapRoom (RoomType.Challenge, 100, 100);
			// Every ChallengeLevelCFG row whose Id matches the scene id becomes part of the room's
			// monster groups.
			currRoom.challengeMonsterGroup = ChallengeLevelCFG.items.Where (o => o.Id == currSceneVo.Id).ToList ();
			CreateScene (ab.LoadAsset<MapSceneAsset> (currSceneVo.SceneResName + ".asset"));
			Singleton<Loading>.Instance.FadeDisable (() => {
				Singleton<WindowManager>.Instance.OpenWindow ("MainUI");
				Singleton<AudioManager>.Instance.musicAudioPlayer.Play (currSceneVo.StartMusic);
				Singleton<AudioManager>.Instance.musicAudioPlayer.Play2 (currSceneVo.LoopMusic, true);
			});
		});
	}

	/// <summary>
	/// Same flow as the challenge, but with Type 2 scenes; the arena's monster group id is parsed
	/// from the scene's ParamValue1.
	/// </summary>
	public void EnterArena () {
		Clear ();
		sceneType = SceneType.Arena;
		Singleton<CameraManager>.Instance.ShowSkyBox (false);
		Singleton<CameraManager>.Instance.ShowCameraEffect ();
		StartCoroutine (CreateArena ());
	}

	IEnumerator CreateArena() {
		AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("Map");
		yield return operation;
		Singleton<ResourceManager>.Instance.LoadConfig (ab => {
			List<SceneVo> scenes = SceneCFG.items.Where (o => o.Type == 2).ToList ();
			currSceneVo = scenes [MathUtil.Range (0, scenes.Count, MathRandomEnum.Map)];
			currRoom = new MapRoom (RoomType.Arena, 100, 100);
			currRoom.arenaMonsterGroup = uint.Parse (currSceneVo.ParamValue1);
			CreateScene (ab.LoadAsset<MapSceneAsset> (currSceneVo.SceneResName + ".asset"));
			Singleton<Loading>.Instance.FadeDisable (() => {
				Singleton<WindowManager>.Instance.OpenWindow ("MainUI");
				Singleton<AudioManager>.Instance.musicAudioPlayer.Play (currSceneVo.StartMusic);
				Singleton<AudioManager>.Instance.musicAudioPlayer.Play2 (currSceneVo.LoopMusic, true);
			});
		});
	}

	//用单个地图片创建场景
	private void CreateScene(MapSceneAsset mapSceneAsset) {
		// Single-room build used by home, boss, challenge and arena. Floor1 cells go straight into
		// mapGird with Add, which throws on a repeated key, so the grid must have been emptied by
		// Clear beforehand. Home rooms get no border.
		currRoom.LoadAsset (mapSceneAsset, false);
		int index = currRoom.mapPrefabAsset.layers.IndexOf (MapEditorSortLayer.Floor1);
		MapLayerItem item = currRoom.mapPrefabAsset.layerItems [index];
		MapResourceItem borderResourceItem = null;
		for (int i = 0; i < item.items.Count; i++) {
			if (borderResourceItem == null && !item.items [i].isPath) {
				borderResourceItem = item.items [i];
			}
			int x = item.posList [i] / 1000;
			int y = item.posList [i] % 1000;
			int index1 = (x + currRoom.offsetX) * 1000 + (y + currRoom.offsetY);
			mapGird.Add (index1, item.items [i]);
		}
		if (sceneType != SceneType.Home) {
			currRoom.AddBoder (borderResourceItem, mapGird);
		}
		currRoom.SetGrid (mapGird);
		currRoom.CreateScene ();
	}

	//给相邻的房间开门
	private void OpenDoor(MapRoom currRoom, List<MapRoom> allRoomList) {
		// Links currRoom to every other room that shares an edge with it and is not already
		// linked. Sides are 1 for high y, 2 for low y, 3 for low x and 4 for high x, and direct2
		// is the opposite side. Free door cells of both edges are shifted into global coordinates
		// (x for sides 1 and 2, y for 3 and 4) and intersected: offsets 100 and 98 with local
		// cells {3, 5} and {5, 7} both give {103, 105}.
		for (int i = 0; i < allRoomList.Count; i++) {
			if (currRoom == allRoomList [i] || currRoom.ContainRoom (allRoomList [i])) {
				continue;
			}
			int direct1 = 0;
			int direct2 = 0;
			// Edge equality alone picks the side; whether the rooms really meet along that edge is
			// decided by the intersection being non-empty.
			if (currRoom.offsetX == allRoomList [i].offsetX + allRoomList [i].mapSizeX) {
				direct1 = 3;
				direct2 = 4;
			} else if (currRoom.offsetX + currRoom.mapSizeX == allRoomList [i].offsetX) {
				direct1 = 4;
				direct2 = 3;
			} else if (currRoom.offsetY == allRoomList [i].offsetY + allRoomList [i].mapSizeY) {
				direct1 = 2;
				direct2 = 1;
			} else if (currRoom.offsetY + currRoom.mapSizeY == allRoomList [i].offsetY) {
				direct1 = 1;
				direct2 = 2;
			}
			List<int> pos1 = currRoom.GetAvaliable (direct1);
			for (int j = 0; j < pos1.Count; j++) {
				pos1 [j] = pos1 [j] + (direct1 == 1 || direct1 == 2 ? currRoom.offsetX : currRoom.offsetY);
			}
			List<int> pos2 = allRoomList [i].GetAvaliable (direct2);
			for (int j = 0; j < pos2.Count; j++) {
				pos2 [j] = pos2 [j] + (direct2 == 1 || direct2 == 2 ? allRoomList [i].offsetX : allRoomList [i].offsetY);
			}
			List<int> samePos = pos1.Intersect (pos2).ToList ();
			if (samePos.Count > 0) {
				// The chosen global cell is turned back into each room's local index. Only one
				// door object is recorded per pair, on currRoom's side, with type 0.
				int pos = samePos [MathUtil.Range (0, samePos.Count, MathRandomEnum.Map)];
				currRoom.SetPos (direct1, pos - (direct1 == 1 || direct1 == 2 ? currRoom.offsetX : currRoom.offsetY), allRoomList [i]);
				allRoomList [i].SetPos (direct2, pos - (direct2 == 1 || direct2 == 2 ? allRoomList [i].offsetX : allRoomList [i].offsetY), currRoom);
				SetDoor (direct1, pos - (direct1 == 1 || direct1 == 2 ? currRoom.offsetX : currRoom.offsetY), currRoom, allRoomList [i], 0);
			}
		}
	}

	//记录门的位置
	private void SetDoor(int direct, int pos, MapRoom room1, MapRoom room2, int type = 0) {
		// Stores door positions in global cell units, half a cell inside the boundary on room1's
		// edge; GetPos adds the other half later. Direct selects room1's edge and pos is the local
		// cell index along it.
		if (direct == 1) {
			mapRoomDoorList.Add (new MapRoomDoor (direct, new Vector2 (room1.offsetX + pos, room1.offsetY + room1.mapSizeY - 0.5f), room1, room2, type));
		} else if (direct == 2) {
			mapRoomDoorList.Add (new MapRoomDoor (direct, new Vector2 (room1.offsetX + pos, room1.offsetY - 0.5f), room1, room2, type));
		} else if (direct == 3) {
			mapRoomDoorList.Add (new MapRoomDoor (direct, new Vector2 (room1.offsetX - 0.5f, room1.offsetY + pos), room1, room2, type));
		} else if (direct == 4) {
			mapRoomDoorList.Add (new MapRoomDoor (direct, new Vector2 (room1.offsetX + room1.mapSizeX - 0.5f, room1.offsetY + pos), room1, room2, type));
		}
	}

	//根据levelNum创建地图片
	private List<uint> RandomRoom(string levelType, int levelNum) {
		// Parses a level string of the form "fixed|random", and both parts must be present. Fixed
		// entries "type_count" add that many copies of the type. Random entries become RandomLevel
		// records with a type, a weight and a remaining num, and are drawn by cumulative weight
		// until levelNum types exist.
		List<uint> allLevel = new List<uint> ();
		string[] levelTypes = levelType.Split ('|');
		string[] levelStr = levelTypes[0].Split (',');
		string[] randomLevel = levelTypes[1].Split (',');

		for (int i = 0; i < levelStr.Length; i++) {
			string[] levelRate = levelStr [i].Split ('_');
			uint levelType1 = uint.Parse (levelRate [0]);
			// Example: "2_3,3_1" adds 2, 2, 2, 3.
			for (int j = 0, jMax = int.Parse (levelRate [1]); j < jMax; j++) {
				allLevel.Add (levelType1);
			}
		}

		List<RandomLevel> allRandomLevels = new List<RandomLevel> ();

		for (int i = 0; i < randomLevel.Length; i++) {
			string[] levelRate = randomLevel [i].Split ('_');
			allRandomLevels.Add(new RandomLevel(uint.Parse(levelRate [0]), int.Parse(levelRate[1]), int.Parse(levelRate[2])));
		}

		// Cumulative rates are rebuilt each round because entries are removed once their num
		// reaches 0. Weights 3, 5, 2 give rates 3, 8, 10, and a draw of 4 fails < 3 but passes <
		// 8, so the second entry's type is added. If the fixed part already holds levelNum types,
		// nothing random is added.
		while (allLevel.Count < levelNum) {
			int rate = 0;
			allRandomLevels.ForEach (r => {
					rate += r.weight;
					r.rate = rate;
				}
			);
			int random = MathUtil.Range (0, rate, MathRandomEnum.Map);
			for (int i = 0; i < allRandomLevels.Count; i++) {
				if (random < allRandomLevels [i].rate) {
					allLevel.Add (allRandomLevels[i].type);
					allRandomLevels [i].num--;
					if (allRandomLevels [i].num == 0) {
						allRandomLevels.RemoveAt (i);
					}
					break;
				}
			}
		}
		return allLevel;
	}

	//创建一个房间
	private MapRoom RandRoom(MapRoom currRoom, List<uint> types, List<string> normalMonster, List<string> cageMonster, List<MapRoom> allRoomList, AssetBundle assetBundle) {
		// Tries to attach one new room, of a random type from types, to currRoom. It loads a
		// random resource of that type unlocked for the current world level, then tries up to four
		// sides of currRoom. For each pair of free edge cells it offsets the new room so that the
		// two cells face each other, and it accepts the first position CanUseMap allows. On
		// failure the room's MapRoom.roomDic entry is removed and null is returned.
		uint type = types[MathUtil.Range(0, types.Count, MathRandomEnum.Map)];
		uint worldLevel;
		if (NetProxy.isMultPlayer) {
			// The unlocked world level comes from the shared room list in multiplayer and from the
			// player's own list otherwise; resources with a higher Level are excluded.
			worldLevel = DataManager.GetWorldLevel(NetProxy.worldLevels, currWorld);
		} else {
			worldLevel = DataManager.GetWorldLevel(NetProxy.gameInfo.WorldLevels.ToList(), currWorld);
		}
		List<WorldMapResVo> maps = WorldMapResCFG.items.Where(o => o.World == currWorld && o.Level <= worldLevel && o.Type == type).ToList();
		WorldMapResVo worldMapResVo = maps [MathUtil.Range(0, maps.Count, MathRandomEnum.Map)];
		MapRoom assetMapRoom = new MapRoom (GetRoomType (worldMapResVo), 100, 100);
		assetMapRoom.worldMapResVo = worldMapResVo;
		assetMapRoom.LoadAsset (assetBundle.LoadAsset<MapSceneAsset> (assetMapRoom.worldMapResVo.ResName + ".asset"), true);

		// mapDirect is the parent side this room hangs from, or 0 for the birth room. From a room
		// hung on side 1 the sides tried are 4, 2, 3, 1, and from side 2 they are 3, 1, 4, 2, so
		// all four are visited. The birth room picks a random free side on each try instead.
		int direct = currRoom.mapDirect;
		int count = 4;
		for (int i = 0; i < count; i++) {
			int roomDirect = 0;
			// The teleport room never attaches to the parent's side 2 and picks randomly among the
			// parent's other free sides; with none left it gives up at once.
			if (type == 98) {
				currRoom.directs.Remove (2);
				if (currRoom.directs.Count > 0) {
					roomDirect = currRoom.directs [MathUtil.Range (0, currRoom.directs.Count, MathRandomEnum.Map)];
				} else {
					MapRoom.roomDic.Remove (assetMapRoom.roomId);
					return null;
				}
			} else {
				roomDirect = direct == 0 ? currRoom.directs [MathUtil.Range (0, currRoom.directs.Count, MathRandomEnum.Map)] : 
					direct == 1 ? 4 : direct == 2 ? 3 : direct == 3 ? 1 : 2;
			}

			// The new room uses the opposite side: 1 and 2 swap, 3 and 4 swap.
			int assetRoomDirect = roomDirect == 1 ? 2 : roomDirect == 2 ? 1 : roomDirect == 3 ? 4 : 3;
			List<int> posList1 = currRoom.GetAvaliable (roomDirect);
			List<int> posList2 = assetMapRoom.GetAvaliable(assetRoomDirect);
			if (posList1.Count > 0 && posList2.Count > 0) {
				for (int c1 = 0, c1Max = posList1.Count; c1 < c1Max; c1++) {
					for (int c2 = 0, c2Max = posList2.Count; c2 < c2Max; c2++) {
						// Placement example for assetRoomDirect 3: a parent at (100, 100) with
						// width 10, and cells 4 and 2 chosen, give offsetX 110 and offsetY 100 + 4
						// - 2 = 102. The new room's cell 2 on its left edge then meets the
						// parent's cell 4 on its right edge, at global y 104.
						if (assetRoomDirect == 1) {
							assetMapRoom.offsetX = currRoom.offsetX + posList1 [c1] - posList2 [c2];
							assetMapRoom.offsetY = currRoom.offsetY - assetMapRoom.mapSizeY;
						} else if (assetRoomDirect == 2) {
							assetMapRoom.offsetX = currRoom.offsetX + posList1 [c1] - posList2 [c2];
							assetMapRoom.offsetY = currRoom.offsetY + currRoom.mapSizeY;
						} else if (assetRoomDirect == 3) {
							assetMapRoom.offsetX = currRoom.offsetX + currRoom.mapSizeX;
							assetMapRoom.offsetY = currRoom.offsetY + posList1 [c1] - posList2 [c2];
						} else if (assetRoomDirect == 4) {
							assetMapRoom.offsetX = currRoom.offsetX - assetMapRoom.mapSizeX;
							assetMapRoom.offsetY = currRoom.offsetY + posList1 [c1] - posList2 [c2];
						}
							
						if (CanUseMap (assetMapRoom, allRoomList, assetRoomDirect)) {
							// Used sides are removed from both rooms' free-side lists, so RandRoom
							// never attaches a second room there.
							currRoom.directs.Remove (roomDirect);
							assetMapRoom.directs.Remove (assetRoomDirect);
							assetMapRoom.mapDirect = roomDirect;
							allRoomList.Add (assetMapRoom);

							// The door cell is picked again from the two lists in reverse order,
							// so the matching pair with the highest parent index becomes the door.
							List<int> pos1 = currRoom.GetAvaliable (roomDirect);
							List<int> pos2 = assetMapRoom.GetAvaliable (assetRoomDirect);
							pos1.Reverse ();
							pos2.Reverse ();
							for (int i1 = 0; i1 < pos1.Count; i1++) {
								for (int i2 = 0; i2 < pos2.Count; i2++) {
									if ((roomDirect == 1 || roomDirect == 2 ? currRoom.offsetX : currRoom.offsetY) + pos1 [i1] == (roomDirect == 1 || roomDirect == 2 ? assetMapRoom.offsetX : assetMapRoom.offsetY) + pos2 [i2]) {
										// Normal rooms take up to 30 random draws from the shared
										// pool and accept the first group whose Level does not
										// exceed the resource Level. The accepted group leaves the
										// pool, so it is used at most once per level, and no group
										// is assigned if every draw fails. Cage rooms do the same
										// with whole cage lists, checking only the first id.
										if (assetMapRoom.type == RoomType.Normal) {
											for (int count_ = 30; count_ > 0 && normalMonster.Count > 0; count_--) {
												int random = MathUtil.Range(0, normalMonster.Count, MathRandomEnum.Map);
												if (MonsterGroupCFG.items[normalMonster[random]].Level <= worldMapResVo.Level) {
													assetMapRoom.normalMonsterGroup = uint.Parse(normalMonster[random]);
													normalMonster.RemoveAt(random); 
													break;
												}
											}
										} else if (assetMapRoom.type == RoomType.Cage) {
											for (int count_ = 30; count_ > 0 && cageMonster.Count > 0; count_--) {
												int random = MathUtil.Range(0, cageMonster.Count, MathRandomEnum.Map);
												List<string> monsters = cageMonster[random].Split(',').ToList();
												if (MonsterGroupCFG.items[monsters[0]].Level <= worldMapResVo.Level) {
													assetMapRoom.cageMonsterGroup = monsters;
													cageMonster.RemoveAt(random);
													break;
												}
											}
										}
										currRoom.SetPos (roomDirect, pos1 [i1], assetMapRoom);
										assetMapRoom.SetPos (assetRoomDirect, pos2 [i2], currRoom);
										// The door is recorded on the parent's side; a hidden room
										// gets door type 1, which selects the hidden door prefab.
										SetDoor (roomDirect, pos1 [i1], currRoom, assetMapRoom, assetMapRoom.type == RoomType.Hide ? 1 : 0);
										return assetMapRoom;
									}
								}
							}
						}
					}
				}
			}
			if (direct != 0) {
				direct = direct == 1 ? 4 : 
					direct == 2 ? 3 : direct == 3 ? 1 : 2;
			} 
		}
		MapRoom.roomDic.Remove (assetMapRoom.roomId);
		return null;
	}

	/// <summary>
	/// Maps resource type ids to room types, with unknown ids becoming None; the special ids 8 and
	/// 98 in EnterScene are the Hide and Door rooms here.
	/// </summary>
	private RoomType GetRoomType(WorldMapResVo worldMapResVo) {
		if (worldMapResVo.Type == 1) {
			return RoomType.Birth;
		} else if (worldMapResVo.Type == 2) {
			return RoomType.Normal;
		} else if (worldMapResVo.Type == 3) {
			return RoomType.Cage;
		} else if (worldMapResVo.Type == 4) {
			return RoomType.Puzzle;
		} else if (worldMapResVo.Type == 5) {
			return RoomType.Shop;
		} else if (worldMapResVo.Type == 6) {
			return RoomType.Altar;
		} else if (worldMapResVo.Type == 7) {
			return RoomType.Talent;
		} else if (worldMapResVo.Type == 8) {
			return RoomType.Hide;
		} else if (worldMapResVo.Type == 98) {
			return RoomType.Door;
		} else if (worldMapResVo.Type == 99) {
			return RoomType.Boss;
		}
			return RoomType.None;
	}

	//判断地图片是否可用
	private bool CanUseMap(MapRoom mapRoom, List<MapRoom> allRoomList, int direct) {
		// Accepts a placement when the candidate rectangle overlaps no room already in
		// allRoomList, and the candidate is not in that list yet. Unity's Rect.Overlaps uses
		// strict comparisons, so rooms that only share an edge pass; this is how rooms sit flush.
		// Door rooms grow by 2 cells on every side except the one facing their parent: for direct
		// 4, a 6 by 6 room at (90, 100) is tested as (88, 98) with size 8 by 10.
		Rect rect = new Rect(mapRoom.offsetX + (mapRoom.type == RoomType.Door ? -2 : 0), mapRoom.offsetY + (mapRoom.type == RoomType.Door ? -2 : 0), mapRoom.mapSizeX + (mapRoom.type == RoomType.Door ? 4 : 0), mapRoom.mapSizeY + (mapRoom.type == RoomType.Door ? 4 : 0));
		if (mapRoom.type == RoomType.Door) {
			if (direct == 1) {
				rect = new Rect(mapRoom.offsetX - 2, mapRoom.offsetY - 2, mapRoom.mapSizeX + 4, mapRoom.mapSizeY + 2);
			} else if (direct == 2) {
				rect = new Rect(mapRoom.offsetX - 2, mapRoom.offsetY, mapRoom.mapSizeX + 4, mapRoom.mapSizeY + 2);
			} else if (direct == 3) {
				rect = new Rect(mapRoom.offsetX, mapRoom.offsetY - 2, mapRoom.mapSizeX + 2, mapRoom.mapSizeY + 4);
			} else if (direct == 4) {
				rect = new Rect(mapRoom.offsetX - 2, mapRoom.offsetY - 2, mapRoom.mapSizeX + 2, mapRoom.mapSizeY + 4);
			}
		}
		for (int i = 0, count = allRoomList.Count; i < count; i++) {
			Rect rect1 = new Rect(allRoomList[i].offsetX, allRoomList[i].offsetY, allRoomList[i].mapSizeX, allRoomList[i].mapSizeY);
			if (rect1.Overlaps(rect)) {
				return false;
			}
		}
		return true;
	}

	//根据groupId创建怪
	public void CreateMonster(uint groupId, List<Vector2> monsterPos, int offsetX, int offsetY, int roomId, uint worldBossId = 0) {
		// Spawns the group's monsters, each on a different random entry of monsterPos shifted by
		// the room offset. Spawning stops when either list runs out, so 3 monsters and 2 positions
		// spawn 2. The caller's monsterPos list is consumed, and unknown group ids do nothing.
		if (!MonsterGroupCFG.items.ContainsKey (groupId.ToString ()))
			return;
		List<string> monsters = MonsterGroupCFG.items [groupId.ToString ()].Monsters.Split (',').ToList ();
		while (monsters.Count > 0 && monsterPos.Count > 0) {
			// The first monster created is replaced by worldBossId when one is given.
			int random = UnityEngine.Random.Range (0, monsters.Count);
			int posRandom = UnityEngine.Random.Range (0, monsterPos.Count);
			CreateActor (worldBossId > 0 ? worldBossId : uint.Parse (monsters [random]), GetPos (monsterPos [posRandom] + new Vector2 (offsetX, offsetY)), CampType.Enemy, roomId, NetProxy.roomInfo != null ? NetProxy.roomInfo.HostId : 0, 0, 0, true);
			monsters.RemoveAt (random);
			monsterPos.RemoveAt (posRandom);
			worldBossId = 0;
		}
	}

	/// <summary>
	/// Same as above, but every monster spawns on the one given cell, so the whole group is
	/// created.
	/// </summary>
	public void CreateMonster (uint groupId, Vector2 monsterPos, int offsetX, int offsetY, int roomId, uint worldBossId = 0) {
		if (!MonsterGroupCFG.items.ContainsKey (groupId.ToString ()))
			return;
		List<string> monsters = MonsterGroupCFG.items [groupId.ToString ()].Monsters.Split (',').ToList ();
		while (monsters.Count > 0) {
			int random = UnityEngine.Random.Range (0, monsters.Count);
			CreateActor (worldBossId > 0 ? worldBossId : uint.Parse (monsters [random]), GetPos (monsterPos + new Vector2 (offsetX, offsetY)), CampType.Enemy, roomId, NetProxy.roomInfo != null ? NetProxy.roomInfo.HostId : 0, 0, 0, true);
			monsters.RemoveAt (random);
			worldBossId = 0;
		}
	}

	//创建英雄   怪物不走这个方法
	public void CreatePlayer (uint uid, ActorData actorData, Vector2 pos, CampType campType, int roomId) {
		// The player's uid doubles as its ownerId.
		CreateActor (uid, actorData, pos, campType, roomId, uid);
	}

	//创建怪物
	public void CreateActor (uint cfgId, Vector2 pos, CampType campType, int roomId, uint ownerId = 0, uint masteruid = 0, float duration = 0, bool needHost = true) {
        // Entry point for monster spawning. In multiplayer only the host, or any client when
        // needHost is false, sends the create request with the generated uid. In single player the
        // actor is built locally, with a level from CommonUtil.GetActorLevel.
        var uid = SceneBase.RandUniqueId();
		if (NetProxy.isMultPlayer) {
			//有主的情况下，地图片对英雄发出指令，那么客户端直接创建怪物
			//无主的情况下,主机客户端创建怪物
			if (NetProxy.isHosting || !needHost) {
				NetSend.CreateMonster (uid, cfgId, pos, campType, roomId, ownerId, masteruid, duration);
			}
		} else {
			CreateActor (uid, new ActorData(cfgId, CommonUtil.GetActorLevel(cfgId)), pos, campType, roomId, ownerId, masteruid, duration);
		}
	}

	public void CreateActor (uint uid, ActorData actorData, Vector2 pos, CampType campType, int roomId, uint ownerId = 0, uint masteruid = 0, float duration = 0) {
		// Builds the actor once its model has loaded, so MapRoom.roomDic must still hold roomId at
		// that time. The actor is added to its room's friend, enemy or neutral lists and to
		// allUnits, linked to a master when masteruid resolves to an Actor, and given a head bar.
		Singleton<ResourceManager>.Instance.LoadAvatar (actorData.cfgVo.ResName, model => {
			MapRoom room = MapRoom.roomDic [roomId];
			GameObject actor = UnityEngine.Object.Instantiate (model);
			actor.transform.position = new Vector3 (pos.x, pos.y, 0);
			actor.transform.localScale = Vector3.one;
			Actor actorObject = actor.GetComponent<Actor> ();
			actorObject.uid = uid;
			actorObject.ownerId = ownerId;
			actorObject.campType = campType;
			actorObject.mapRoom = MapRoom.roomDic [roomId];
			actorObject.actorData = actorData;
			actorObject.destination = new Vector3 (pos.x, pos.y, 0);
			actorData.actor = actorObject;

			if (NetProxy.isMultPlayer) {
				Singleton<ResourceManager>.Instance.LoadMainIcon2 ("UI_MPRoleTag_" + actorData.index, (Sprite sp) => {
					GameObject gameObject = new GameObject();
					SpriteRenderer sr = gameObject.AddComponent<SpriteRenderer>();
					sr.sortingLayerName = "TerrainSurfaceEffect";
					sr.sprite = sp;
					gameObject.transform.parent = actor.transform;
					gameObject.name = "MultiTag";
					gameObject.transform.localPosition = new Vector3(0, -0.04f, 0);
				});
			}

			// Only the local user's actor becomes GameData.myself and receives input, the player
			// layer, camera follow and the skill head UI.
			if (uid == NetProxy.userId) {
				GameData.myself = actorObject as Player;
				actor.AddComponent<PlayerInput> ();
				actor.layer = LayerUtil.LayerToPlayer ();
				Singleton<CameraManager>.Instance.Init (actorObject.transform);

				Singleton<ResourceManager>.Instance.LoadGUI ("HeadSkill", headbar => {
					(actorObject as Player).headSkill = UnityEngine.Object.Instantiate (headbar, HeadRoot.root).GetComponent<HeadSkill> ();
					(actorObject as Player).headSkill.target = actor.transform.Find ("SkillPos");
				});
			}
			
			actorObject.Register ();
			
			SceneBase master = SceneBase.Find (masteruid);
			if (master != null) {
				Actor realMaster = master as Actor;
				if (realMaster != null) {
					actorObject.isCallAcotr = true;
					actorObject.master = realMaster;
					realMaster.pets.Add (actorObject);
				}
			}

			if (campType == CampType.Friend) {
				room.friends.Add (actorObject);
			} else if (campType == CampType.Enemy) {
				// Enemies of config Type 1 keep their configured hp, and other enemies are scaled.
				// MaxHp 1000 with MonsterHpBoost 1.5 and HpBoost 2 gives 3000 in single player;
				// multiplayer multiplies this by 1 + players × ParameterCFG entry 28, and the uint
				// cast truncates. Damage uses the same two boosts without the player factor.
				if (actorData.cfgVo.Type != 1) {

					if (!actorObject.isCallAcotr && currRoom.type == RoomType.Cage) {
						SkillManager.ShowEffect (actor.transform.position, "EnvirFX_EnemyApp", 2);
					}
				
					float hpMul = 1;
					float dmgMul = 1;

					if (currLevelVo != null) {
						hpMul *= currLevelVo.MonsterHpBoost;
						dmgMul *= currLevelVo.MonsterDmgBoost;
					}
					if (currWorldLevelVo != null) {
						hpMul *= currWorldLevelVo.HpBoost;
						dmgMul *= currWorldLevelVo.DmgBoost;
					}

					if (NetProxy.isMultPlayer) {
						//人数越多，怪物血量越多 currHp maxHp damageAdd
						actorData.currHp = (uint)((float)actorData.cfgVo.MaxHp * hpMul * (1 + NetProxy.roomInfo.UserInfos.Count * float.Parse(ParameterCFG.items["28"].Value)));
						actorData.maxHp = actorData.currHp;
					} else {
						actorData.currHp = (uint)((float)actorData.cfgVo.MaxHp * hpMul);
						actorData.maxHp = actorData.currHp;
					}
			
					actorObject.damageAdd = dmgMul;
				}

				// Type 2 enemies also go into room.boss, which CheckLevel watches to end a boss
				// room.
				if (actorData.cfgVo.Type == 2) {
					room.boss.Add (actorObject);
				}
				room.enemys.Add (actorObject);
			} else if (campType == CampType.Neutral) {
				room.neutrals.Add (actorObject);
			}

			room.allUnits.Add (actorObject);
			//是否定时删除
			if (duration > 0) {
				UnityEngine.Object.Destroy (actor, duration);	
			}

			// Head bars are created only for models that have a HeadPos child; the fhpBar part is
			// hidden on the local player.
			Singleton<ResourceManager>.Instance.LoadGUI (actorData.cfgVo.Type == 1 ? "PlayerHeadBar" : "ActorHeadBar", headbar => {
				Transform headBarPos = actor.transform.Find ("HeadPos");
				if (headBarPos != null) {
					actorObject.headBar = UnityEngine.Object.Instantiate (headbar, HeadRoot.root).GetComponent<HeadBar> ();
					if (actorObject.headBar.hpBar.fhpBar != null) {
						actorObject.headBar.hpBar.fhpBar.gameObject.SetActive (actorObject.uid != NetProxy.userId);
					}
					actorObject.headBar.SetTarget (actorObject);
					actorObject.UpdateHp ();
					actorObject.UpdateEnergy ();
				}
			});
		});
	}

	/// <summary>
	/// Little maps to ChestPoor, Middle to ChestNormal, and any other gift type to ChestRare of the
	/// current world level.
	/// </summary>
	public uint GetGiftId (GiftType giftType) {
		return giftType == GiftType.Little ? Singleton<MapManager>.Instance.currWorldLevelVo.ChestPoor : giftType == GiftType.Middle ? Singleton<MapManager>.Instance.currWorldLevelVo.ChestNormal : Singleton<MapManager>.Instance.currWorldLevelVo.ChestRare;
	}

	/// <summary>
	/// Cells use the same x * 1000 + y key as mapGird. Pond tiles are checked first and count only
	/// as Water; map tiles count for Water or DeepWater, and cells outside the grid are not water.
	/// isGrid lets callers pass a cell instead of a world position.
	/// </summary>
	public bool TerrainIsWater (Vector2 pos, bool isGrid = false) {
		Vector2 grid = isGrid? pos : GetGrid(pos.x, pos.y);
		int index = (int)grid.x * 1000 + (int)grid.y;
		if (PondTerrain.pondSubList.ContainsKey (index) && PondTerrain.pondSubList [index].itemType == MapEditorItemType.Water) {
			return true;
		}
		if (!mapGird.ContainsKey (index)) {
			return false;
		}
		MapEditorItemType itemType = mapGird [index].itemType;
		if (itemType == MapEditorItemType.Water || itemType == MapEditorItemType.DeepWater) {
			return true;
		}
		return false;
	}

	//是否是陷阱
	public bool TerrainIsFall (Vector2 pos) {
		// Falling happens on holes, and on deep water that MapWaterFrezon does not report as
		// frozen.
		Vector2 grid = GetGrid (pos.x, pos.y);
		int index = (int)grid.x * 1000 + (int)grid.y;
		if (!mapGird.ContainsKey (index)) {
			return false;
		}
		MapEditorItemType itemType = mapGird [index].itemType;
		if (itemType == MapEditorItemType.Hole || (itemType == MapEditorItemType.DeepWater && !MapWaterFrezon.IsFrezon(grid))) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Checks only the map grid, not pond tiles.
	/// </summary>
	public bool TerrainIsHole(Vector2 pos) {
		Vector2 grid = GetGrid(pos.x, pos.y);
		int index = (int)grid.x * 1000 + (int)grid.y;
		if (!mapGird.ContainsKey(index)) {
			return false;
		}
		MapEditorItemType itemType = mapGird[index].itemType;
		if (itemType == MapEditorItemType.Hole) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Generic type test with the same pond-before-map order as TerrainIsWater.
	/// </summary>
	public bool TerrainIn(Vector2 pos, MapEditorItemType type) {
		Vector2 grid = GetGrid(pos.x, pos.y);
		int index = (int)grid.x * 1000 + (int)grid.y;
		if (PondTerrain.pondSubList.ContainsKey (index) && PondTerrain.pondSubList [index].itemType == type) {
			return true;
		}
		if (!mapGird.ContainsKey(index)) {
			return false;
		}
		MapEditorItemType itemType = mapGird[index].itemType;
		if (itemType == type) {
			return true;
		}
		return false;
	}

	//创建事件npc
	private void CreateEventNpc(string resName, Vector2 pos) {
		Singleton<ResourceManager>.Instance.LoadAvatar (resName, model => {
			UnityEngine.Object.Instantiate (model, pos, Quaternion.identity);
		});
	}

	//创建祭坛
	public void CreateAltar(uint id, Vector2 grid) {
		AltarVo altar = AltarCFG.items [id.ToString ()];
		Singleton<ResourceManager>.Instance.LoadMapItem ("Altar", altarModel => {
			UnityEngine.Object.Instantiate (altarModel, GetPos((int)grid.x, (int)grid.y), Quaternion.identity);
		});
	}

	/// <summary>
	/// Resolves a drop config. When open is set or Type1 is 1, the rewards are rolled now;
	/// otherwise a closed drop box is spawned at originPos's cell. A cfgId of 0 means no drop.
	/// </summary>
	public void RandomDrop(uint cfgId, Vector2 originPos, bool open, bool needSyn = false, bool needHosting = false) {
		if (cfgId == 0) {
			return;
		}
		DropVo dropVo = DropCFG.items [cfgId.ToString()];
		if (open || dropVo.Type1 == 1) {
			List<string> awardTemp = dropVo.Reward.Split (',').ToList ();
			List<string> numTemp = dropVo.Num.Split (',').ToList ();
			List<string> weightTemp = dropVo.Weights.Split (',').ToList ();

			// Type2 1 picks one entry by weight. In single player or story rooms the entries are
			// first filtered by DropMap: 0 removes treasures not yet unlocked and items already
			// held, 1 removes locked and held items, and any other value keeps only treasures that
			// are neither locked nor unlocked. The lists are trimmed together and backward so
			// their indices stay aligned, and ids missing from ItemCFG are kept.
			if (dropVo.Type2 == 1) {
				if (!NetProxy.isMultPlayer || NetProxy.roomInfo.RoomMode == RoomMode.Story) {
					for (int i = awardTemp.Count - 1; i > -1; i--) {
						ItemVo itemVo;
						if (ItemCFG.items.TryGetValue(awardTemp[i], out itemVo)) {
							if (dropVo.DropMap == 0) {
								if ((itemVo.IsTreasure == 1 && !NetProxy.gameInfo.UnlockItems.Contains(uint.Parse(awardTemp[i]))) || (NetProxy.shortInfo.ItemId == uint.Parse(awardTemp[i]) || NetProxy.shortInfo.Accessorys.Contains(uint.Parse(awardTemp[i])))) {
									awardTemp.RemoveAt (i);
									numTemp.RemoveAt (i);
									weightTemp.RemoveAt (i);
								}
							} else if (dropVo.DropMap == 1) {
								if (NetProxy.gameInfo.LockItems.Contains(uint.Parse(awardTemp[i])) || NetProxy.shortInfo.ItemId == uint.Parse(awardTemp[i]) || NetProxy.shortInfo.Accessorys.Contains(uint.Parse(awardTemp[i]))) {
									awardTemp.RemoveAt (i);
									numTemp.RemoveAt (i);
									weightTemp.RemoveAt (i);
								}
							} else {
								if (itemVo.IsTreasure == 0 || NetProxy.gameInfo.LockItems.Contains(uint.Parse(awardTemp[i])) || NetProxy.gameInfo.UnlockItems.Contains(uint.Parse(awardTemp[i]))) {
									awardTemp.RemoveAt (i);
									numTemp.RemoveAt (i);
									weightTemp.RemoveAt (i);
								}
							}
						}

					}
				}
				// Example: weights 50, 30, 20 give a total of 100; a roll of 65 fails 65 < 50,
				// passes 65 < 80 and picks index 1. If filtering removed everything, the total is
				// 0, Random.Range(0, 0) returns 0, no entry matches and nothing drops. A reward id
				// of "0" is an empty result.
				int totalWeight = 0;
				for (int i = 0, count = weightTemp.Count; i < count; i++) {
					totalWeight += int.Parse(weightTemp [i]);
				}
				int resultIndex = -1;
				int allRandom = UnityEngine.Random.Range (0, totalWeight);
				int tempWieght = 0;
				for (int i = 0; i < weightTemp.Count; i++) {
					if (allRandom < int.Parse (weightTemp [i]) + tempWieght) {
						resultIndex = i;
						break;
					}
					tempWieght += int.Parse (weightTemp [i]);
				}
				if (resultIndex != -1 && awardTemp[resultIndex] != "0") {
					CreateDropItem (uint.Parse(awardTemp [resultIndex]), uint.Parse(numTemp [resultIndex]), originPos, needSyn, needHosting);
				}
			} else if (dropVo.Type2 == 2) {
				// Type2 2 rolls each entry on its own against 10000, so weight 2500 drops that
				// item about a quarter of the time.
				for (int i = 0; i < awardTemp.Count; i++) {
					if (UnityEngine.Random.Range (0, 10000) < int.Parse (weightTemp [i])) {
						CreateDropItem (uint.Parse(awardTemp [i]), uint.Parse(numTemp [i]), originPos, needSyn, needHosting);
					}
				}
			}
		} else {
			CreateDropBox (cfgId, GetGrid(originPos));
		}
	}

	//创建宝箱
	public void CreateDropBox (uint cfgId, Vector2 grid) {
		// Non-host multiplayer clients create nothing here, and the host sends the box with the
		// uid it generated.
		uint uid = SceneBase.RandUniqueId ();
		if (NetProxy.isMultPlayer) {
			//如果是主机玩家，则发送给其他玩家
			if (NetProxy.isHosting) {
				NetSend.CreateDropBox (uid, cfgId, grid);
			}
		} else {
			CreateDropBoxLocal (uid, cfgId, grid);
		}
	}

	//本地生成掉落物品  GM和怪物固定掉落|宝箱掉落
	public void CreateDropBoxLocal (uint uid, uint cfgId, Vector2 grid) {
		// Unknown drop ids are ignored. The box is placed at the center of its cell and registered
		// under the given uid.
		if (DropCFG.items.ContainsKey(cfgId.ToString())) {
			DropVo drop = DropCFG.items[cfgId.ToString()];
			Singleton<ResourceManager>.Instance.LoadItem (drop.ResName, obj => {
				Vector2 pos = GetPos (grid);
				SkillManager.ShowEffect (pos, "EnvirFX_ChestApp", 2);
				DropItem dropItem = UnityEngine.Object.Instantiate (obj, pos, Quaternion.identity).AddComponent<DropItem> ();
				dropItem.dropVo = drop;
				dropItem.uid = uid;
				dropItem.Register ();
			});
		}
	}

	//创建箱子打开后，掉落在箱子因为出
	public void CreateDropItem (uint cfgId, uint num, Vector2 originPos, bool needSyn = false, bool needHosting = false) {
		// needSyn decides whether multiplayer goes through the network at all. With needHosting
		// only the host sends; otherwise every client that calls this sends its own request.
		// Without needSyn the item is created locally, even in multiplayer.
		uint uid = SceneBase.RandUniqueId ();
		if (needSyn && NetProxy.isMultPlayer) {
			//有主的情况下，地图片有宝箱掉落，只有主机会创建掉落物品
			//无主的情况下，采集物、宝箱掉落，所有客户端会创建掉落物品
			if (needHosting) {
				if (NetProxy.isHosting) {
					NetSend.CreateDropItem (uid, cfgId, num, originPos);
				}
			} else {
				NetSend.CreateDropItem (uid, cfgId, num, originPos);			
			}
		} else {
			CreateDropItemLocal (uid, cfgId, num, originPos);
		}
	}

	//创建箱子打开后，掉落在箱子因为出
	public void CreateDropItemLocal (uint uid, uint cfgId, uint num, Vector2 originPos) {
		// Items with a prefab are instantiated from it, and others become a bare sprite object.
		// IsAdd 1 puts the whole num on one object, while any other value creates num objects of 1
		// each under the same uid. Type 3 or 4 treasures not yet unlocked show their
		// TreasureMapIcon.
		ItemVo itemVo = ItemCFG.items [cfgId.ToString ()];
		if (!string.IsNullOrEmpty (itemVo.ItemRecources)) {
			Singleton<ResourceManager>.Instance.LoadItem (itemVo.ItemRecources, obj1 => {
				if (itemVo.IsAdd == 1) {
					CreateDropItem_ (uid, num, itemVo, UnityEngine.Object.Instantiate (obj1, originPos, Quaternion.identity), originPos);	
				} else {
					for (int i = 0; i < num; i++) {
						CreateDropItem_ (uid, 1, itemVo, UnityEngine.Object.Instantiate (obj1, originPos, Quaternion.identity), originPos);	
					}
				}
			});
		} else {
			string itemIcon = itemVo.ItemIcon;
			if (itemVo.Type == 3 || itemVo.Type == 4) {
				if (itemVo.IsTreasure == 1 && !NetProxy.gameInfo.UnlockItems.Contains (itemVo.Id)) {
					itemIcon = itemVo.TreasureMapIcon;
				}
			}
			Singleton<ResourceManager>.Instance.LoadItemIcon (itemIcon, sp => { 
				if (itemVo.IsAdd == 1) {
					GameObject dropObj = new GameObject ();
					SpriteRenderer sr = dropObj.AddComponent<SpriteRenderer> ();
					sr.sortingLayerName = "Scene";
					sr.sprite = sp;
					dropObj.AddComponent<UpdateOrderDynamic> ();
					CreateDropItem_ (uid, num, itemVo, dropObj, originPos);	
				} else {
					for (int i = 0; i < num; i++) {
						GameObject dropObj = new GameObject ();
						SpriteRenderer sr = dropObj.AddComponent<SpriteRenderer> ();
						sr.sortingLayerName = "Scene";
						sr.sprite = sp;
						dropObj.AddComponent<UpdateOrderDynamic> ();
						CreateDropItem_ (uid, 1, itemVo, dropObj, originPos);	
					}
				}
			});

		}
	}

	/// <summary>
	/// Each object gets its own random landing cell from FindDropPos. Type 1 items appear at the
	/// target at once. Others follow a tween from 0 to 1 over 0.3 seconds along a curve whose
	/// middle point is halfway in x and 0.3 above the higher end, so (0, 0) to (0.4, 0.2) passes
	/// through (0.2, 0.5).
	/// </summary>
	private void CreateDropItem_(uint uid, uint num, ItemVo itemVo, GameObject dropObj, Vector2 originPos) {
		DropItem item = dropObj.AddComponent<DropItem> ();
		item.itemVo = itemVo;
		item.dropNum = num;
		item.uid = uid;
		item.Register ();
		Vector2 targetPos = FindDropPos (originPos);
		Vector3 temp = new Vector3 ((originPos.x + targetPos.x) / 2, Mathf.Max (originPos.y, targetPos.y) + 0.3f, 0);
		if (itemVo.Type == 1) {
			item.transform.position = targetPos;
		} else {
			DOTween.To (() => {
				return 0f;
			}, 
				t => {
					item.transform.position = Bezier.CalculateCubicBezierPoint (t, originPos, temp, targetPos);
				}, 
				1.0f, 0.3f);
		}
	}

	/// <summary>
	/// Acts only in a boss scene and only once per scene. When the room's boss list is empty, the
	/// host or single player receives the world's key if one is set. Multiplayer is switched off
	/// when this was the final step of the run, and the next-stage hole is spawned on the room's
	/// first transPos.
	/// </summary>
	public void CheckLevel() {
		if (levelOver || sceneType != SceneType.Boss) {
			return;
		}
		if (currRoom.boss.Count == 0) {	
			levelOver = true;

			if (!NetProxy.isMultPlayer || NetProxy.isHosting) {
				if (currWorldVo.DropKey != 0) {
					ItemUtil.GetKey(currWorldVo.DropKey);
				}	
			}

			// This mirrors the key rule in Enter(levelType): with 4 levels it holds on level 4
			// always, and on level 3 only while used keys stay below WorldCFG.Count - 1.
			if (currLevel == LevelCFG.items.Count || (currLevel == LevelCFG.items.Count - 1 && (NetProxy.isMultPlayer ? NetProxy.usedWorldKeys.Count < (WorldCFG.items.Count - 1) : NetProxy.gameInfo.UsedWorldKeys.Count < (WorldCFG.items.Count - 1)))) {
				NetProxy.isMultPlayer = false;
			}
				
			Singleton<ResourceManager>.Instance.LoadMapItem ("NextStageDoor", hole => {
				UnityEngine.Object.Instantiate (hole, GetPos (currRoom.mapScene.transPos [0] + new Vector2 (currRoom.offsetX, currRoom.offsetY)), Quaternion.identity).GetComponent<HoleIn> ();
			});
		}
	}

	/// <summary>
	/// EnterHome, EnterScene, EnterBoss, EnterChallenge and EnterArena start here. It drops the
	/// per-scene state shared across methods: path data, merged grid, room and door lists, the room
	/// registry used by CreateActor, scene uids and objects, and open windows. The current level
	/// numbers and config rows are left as they are.
	/// </summary>
	private void Clear() {
		ClearPath ();
		mapGird.Clear ();
		levelOver = false;
		allRoomList.Clear ();
		mapRoomDoorList.Clear ();
		MapRoom.roomDic.Clear ();

		SceneBase.allUids.Clear ();
		SceneManager.Clear ();
		Singleton<Loading>.Instance.Reset ();
		SceneBase.sceneDic.Clear ();
		Singleton<SysManager>.Instance.sceneObjs.Clear ();

		GameData.elements.Clear();

		Singleton<WindowManager>.Instance.CloseAllWindow (string.Empty);
	}

	#region -----path-----;
	/// <summary>
	/// World units per grid cell; every conversion between grid and world below uses it.
	/// </summary>
	public static float textSize = 0.2f;
	/// <summary>
	/// Walkable cells for ground paths, keyed by cell; mapPathData_Hole is the separate set used
	/// for flying paths. The AStarNode objects live here and are reused between searches.
	/// </summary>
	public static Dictionary<Vector2, AStarNode> mapPathData = new Dictionary<Vector2, AStarNode> (); 
	public static Dictionary<Vector2, AStarNode> mapPathData_Hole = new Dictionary<Vector2, AStarNode>(); 

	public static void ClearPath() {
		mapPathData.Clear ();
		mapPathData_Hole.Clear ();
	}

	/// <summary>
	/// Adding an existing cell or removing a missing one changes nothing, so callers can set the
	/// same cell repeatedly.
	/// </summary>
	public static void SetPathData (Vector2 grid, bool path = true) {
		if (!mapPathData.ContainsKey (grid)) {
			if (path) {
				mapPathData.Add (grid, new AStarNode (grid));
			}
		} else {
			if (!path) {
				mapPathData.Remove (grid);
			}
		}
	}

	/// <summary>
	/// Takes a world position, unlike FindPath, which expects cells.
	/// </summary>
	public static bool CanPath (Vector2 pos) {
		Vector2 grid = GetGrid (pos);
		return mapPathData.ContainsKey (grid);
	}

	public static void SetPathHoleData (Vector2 grid, bool path = true) {
		if (!mapPathData_Hole.ContainsKey (grid)) {
			if (path) {
				mapPathData_Hole.Add (grid, new AStarNode (grid));
			}
		} else {
			if (!path) {
				mapPathData_Hole.Remove (grid);
			}
		}
	}

	//绕后假人生成位置
	public static Vector2 FindEscapePos (Vector2 originPos, Vector2 targetPos, float distance, float range, System.Random random) {
		//如果真人距离目标距离大于等于给出的距离，不需要调整位置
		if (distance <= Vector3.Distance (originPos, targetPos)) {
			return originPos;
		}
		//找出假人生成位置，在真人与目标部署的延长线上
		float x = 0;
		float z = 0;
		// Example: target (0, 0), origin (1, 0), distance 3 and range 1 give midPos (3, 0) and a
		// far point of (4, 0), so x is sampled in [3, 4] and y stays 0. Up to 100 samples must
		// land on a walkable cell, otherwise originPos is returned; a hit returns the sampled
		// point, not the cell center.
		Vector2 originDistance = originPos - targetPos;
		Vector2 midPos = originPos + originDistance.normalized * (distance - originDistance.magnitude);
		Vector2 targetPos1 = midPos + originDistance.normalized * range;
		float xMin = Mathf.Min (midPos.x, targetPos1.x);
		float xMax = Mathf.Max (midPos.x, targetPos1.x);
		float zMin = Mathf.Min (midPos.y, targetPos1.y);
		float zMax = Mathf.Max (midPos.y, targetPos1.y);
		int forCount = 100;
		Vector2 pos = Vector2.zero;
		do {
			x = MathUtil.Range (xMin, xMax, random);
			z = MathUtil.Range (zMin, zMax, random);
			pos = GetGrid (x, z);
			forCount--;
		} while (!mapPathData.ContainsKey (pos) && forCount != 0);
		if (forCount == 0) {
			return originPos;
		}
		return new Vector2 (x, z);
	}

	//从假人范围内找出一点
	public static Vector2 FindPosByRange (Vector2 originPos, float maxRange, float minRange, System.Random random) {
		// Samples world points in a square of half-size maxRange around originPos until one lies
		// on a walkable cell, and returns Vector2.zero after 100 misses. The break comes before
		// the decrement, so a hit on the last try still returns the point.
		float x = 0;
		float z = 0;
		float xMin = originPos.x - maxRange;
		float xMax = originPos.x + maxRange;
		float zMin = originPos.y - maxRange;
		float zMax = originPos.y + maxRange;
		int forCount = 100;
		Vector2 pos = Vector2.zero;
		do {
			x = MathUtil.Range (xMin, xMax, random);
			z = MathUtil.Range (zMin, zMax, random);
			pos = GetGrid (x, z);
			if (mapPathData.ContainsKey (pos)) {
				break;
			}
			forCount--;
		} while (forCount != 0);
		if (forCount == 0) {
			return Vector2.zero;
		}
		return new Vector2 (x, z);
	}

	//从假人左右上下查找可用的地块
	public static Vector2 FindGridByRange (Vector2 originPos, int maxRange, int minRange, System.Random random) {
		// The same search in cell units; on failure it posts a message and still returns the last
		// sampled cell, which is not walkable.
		int x = 0;
		int z = 0;
		Vector2 grid = GetGrid (originPos.x, originPos.y);
		int xMin = (int)grid.x - maxRange;
		int xMax = (int)grid.x + maxRange;
		int zMin = (int)grid.y - maxRange;
		int zMax = (int)grid.y + maxRange;
		int forCount = 100;
		do {
			x = MathUtil.Range (xMin, xMax, random);
			z = MathUtil.Range (zMin, zMax, random);
			if (mapPathData.ContainsKey (new Vector2 (x, z))) {
				break;
			}
			forCount--;
		} while (forCount != 0);
		if (forCount == 0) {
			EventSystem.DispatchEvent (EventType.ShowMsg, "Cannot Find Pos   FindGridByRange");
		}
		return new Vector2 (x, z);
	}

	/// <summary>
	/// Collects the walkable cells in the square around the origin's cell, leaving out the cell
	/// itself (8 cells for range 1), and returns the center of a random one, or originPos unchanged
	/// when none is walkable.
	/// </summary>
	public static Vector3 FindDropPos(Vector3 originPos, int range = 1) {
		Vector2 grid = GetGrid (originPos);
		List<Vector2> grids = new List<Vector2>();
		for (int i = -range; i < range + 1; i++) {
			for (int j = -range; j < range + 1; j++) {
				if (i == 0 && j == 0) {
					continue;
				}
				Vector2 newGrid = new Vector2(i + grid.x, j + grid.y);
				if (mapPathData.ContainsKey (newGrid)) {
					grids.Add (newGrid);
				}
			}
		}

		if (grids.Count == 0) {
			return originPos;
		} else {
			return GetPos (grids[MathUtil.Range(0, grids.Count, MathRandomEnum.Drop)]);
		}
	}

	//根据pos获取地块位置
	public static Vector2 GetGrid (Vector2 pos) {
		return GetGrid (pos.x, pos.y);
	}

	//根据地块的x 和 y的值获取地块位置
	public static Vector2 GetGrid (float x, float y) {
		// FloorToInt keeps negative positions in the right cell: x 1.05 gives cell 5, and y -0.1
		// gives -1 rather than 0.
		int x1 = Mathf.FloorToInt (x / textSize);
		int y1 = Mathf.FloorToInt (y / textSize);
		return new Vector2 (x1, y1);
	}

	public static Vector2 GetPos(Vector2 grid) {
		// Returns the cell center, so cell (5, -1) maps to (1.1, -0.1).
		return new Vector2 ((grid.x + 0.5f) * textSize, (grid.y + 0.5f) * textSize);
	}

	public static Vector2 GetPos(int x, int y) {
		return new Vector2 ((x + 0.5f) * textSize, (y + 0.5f) * textSize);
	}

	//获取行走路线
	public static List<Vector3> FindPath(Vector2 startPos, Vector2 endPos, bool isfly = false) {
		// A* search over the cell dictionaries, where startPos and endPos are cell keys and both
		// must be in the chosen set, otherwise null comes back. The result holds node.mapPos
		// values from the step after the start through the end, so start == end gives an empty
		// list. Outside Challenge scenes the search returns null once more than 20 nodes have been
		// expanded.
		if (isfly) {
			if (!mapPathData_Hole.ContainsKey (startPos) || !mapPathData_Hole.ContainsKey (endPos)) {
				return null;
			}
		} else {
			if (!mapPathData.ContainsKey (startPos) || !mapPathData.ContainsKey (endPos)) {
				return null;
			}
		}

		List<AStarNode> closeList = new List<AStarNode>();

		AStarNode startNode = isfly ? mapPathData_Hole[startPos] : mapPathData [startPos];
		AStarNode endNode = isfly ? mapPathData_Hole[endPos] : mapPathData[endPos]; 

		List<AStarNode> openList = new List<AStarNode>();

		List<AStarNode> calculatedList = new List<AStarNode>();

		openList.Add (startNode);

		// Nodes are shared across calls, so a stale parent on the start node must be cleared for
		// the path walk below to stop there.
		startNode.parent = null;

		while (openList.Count > 0) {
			AStarNode node = openList [0];
			// The scan keeps openList[0] unless an entry has an f no larger and an h strictly
			// smaller.
			for (int i = 0; i < openList.Count; i++) {
				if (openList [i].fValue <= node.fValue && openList [i].hValue < node.hValue) {
					node = openList [i];
				}
			}

			openList.Remove (node);
			calculatedList.Add (node);

			if (node == endNode) {
				List<Vector3> result = new List<Vector3> ();
				while (node.parent != null) {
					result.Add (node.mapPos);
					node = node.parent;
				}
				result.Reverse ();
				return result;
			}

			closeList.Add (node);

			if (Singleton<MapManager>.Instance.sceneType != SceneType.Challenge && calculatedList.Count > 20) {
				return null;
			}

			List<AStarNode> aroundNode = GetOpenAroundNode (node, calculatedList, isfly ? mapPathData_Hole : mapPathData);

			foreach (AStarNode temp in aroundNode) {
				// A neighbour is updated when it is new to the open list or the route through node
				// is cheaper; g, h and parent are written on the shared node.
				int gValue = node.gValue + GetDistanceToPos (node, temp);
				if (!openList.Contains (temp) || temp.gValue > gValue) {
					temp.gValue = gValue;
					temp.hValue = GetDistanceToPos (temp, endNode);
					temp.parent = node;
					if (!openList.Contains (temp)) {
						openList.Add (temp);
					}
				}
			}
		}
		return null;
	}

	//获取相邻的地块
	private static List<AStarNode> GetOpenAroundNode(AStarNode currentNode, List<AStarNode> closeNode, Dictionary<Vector2, AStarNode> pathData) {
		// Returns up to eight neighbours that have not been expanded yet. A diagonal is allowed
		// only when both orthogonal cells beside it are walkable, so paths never cut a blocked
		// corner.
		List<AStarNode> openList = new List<AStarNode>();

		//左边的地块
		Vector2 leftPos = new Vector2 (currentNode.mapGird.x - 1, currentNode.mapGird.y);
		//右边的地块
		Vector2 rightPos = new Vector2 (currentNode.mapGird.x + 1, currentNode.mapGird.y);
		//上边的地块
		Vector2 topPos = new Vector2 (currentNode.mapGird.x, currentNode.mapGird.y - 1);
		//下边的地块
		Vector2 butPos = new Vector2 (currentNode.mapGird.x, currentNode.mapGird.y + 1);

		//左下的地块
		Vector2 leftButPos = new Vector2 (currentNode.mapGird.x - 1, currentNode.mapGird.y + 1);
		//左上的地块
		Vector2 leftTopPos = new Vector2 (currentNode.mapGird.x - 1, currentNode.mapGird.y - 1);
		//右下的地块
		Vector2 rightButPos = new Vector2 (currentNode.mapGird.x + 1, currentNode.mapGird.y + 1);
		//右上的地块
		Vector2 rightTopPos = new Vector2 (currentNode.mapGird.x + 1, currentNode.mapGird.y - 1);

		if (pathData.ContainsKey (leftPos) && !closeNode.Contains (pathData [leftPos])) {
			openList.Add (pathData [leftPos]);
		}
		if (pathData.ContainsKey (rightPos) && !closeNode.Contains (pathData [rightPos])) {
			openList.Add (pathData [rightPos]);
		}
		if (pathData.ContainsKey (topPos) && !closeNode.Contains (pathData [topPos])) {
			openList.Add (pathData [topPos]);
		}
		if (pathData.ContainsKey (butPos) && !closeNode.Contains (pathData [butPos])) {
			openList.Add (pathData [butPos]);
		}
		if (pathData.ContainsKey (leftButPos) && pathData.ContainsKey (leftPos) && pathData.ContainsKey (butPos) && !closeNode.Contains (pathData [leftButPos])) {
			openList.Add (pathData [leftButPos]);
		}
		if (pathData.ContainsKey (leftTopPos) && pathData.ContainsKey (leftPos) && pathData.ContainsKey (topPos) && !closeNode.Contains (pathData [leftTopPos])) {
			openList.Add (pathData [leftTopPos]);
		}
		if (pathData.ContainsKey (rightButPos) && pathData.ContainsKey (rightPos) && pathData.ContainsKey (butPos) && !closeNode.Contains (pathData [rightButPos])) {
			openList.Add (pathData [rightButPos]);
		}
		if (pathData.ContainsKey (rightTopPos) && pathData.ContainsKey (rightPos) && pathData.ContainsKey (topPos) && !closeNode.Contains (pathData [rightTopPos])) {
			openList.Add (pathData [rightTopPos]);
		}
		return openList;
	}

	//此函数返回值为整数，为了防止溢出，在计算时少的部分放大成10*，多余部分不放大
	public static int GetDistanceToPos(AStarNode StartNode, AStarNode EndNode) {
		// Octile distance scaled by 10: straight steps cost 10 and diagonal steps 14, about 10 ×
		// √2. Offsets of 3 and 1 give 14 × 1 + 10 × 2 = 34, and the result is the same whichever
		// axis has the larger offset.
		int lengthY = Mathf.Abs ((int)StartNode.mapGird.x - (int)EndNode.mapGird.x);
		int lengthX = Mathf.Abs ((int)StartNode.mapGird.y - (int)EndNode.mapGird.y);
		int result = 0;
		if (lengthY > lengthX) {
			result = 14 * lengthX + Mathf.Abs (10 * (lengthY - lengthX));
		} else {
			result = 14 * lengthY + Mathf.Abs (10 * (lengthX - lengthY));
		}
		return result;
	}
	#endregion
}
