/*
 * Models one room of a map built from grid cells. Each room registers itself under a random unique
 * id and takes its size and forbidden door cells from a cloned, optionally mirrored scene asset.
 * It then collects two-cell door slots on its four sides through RandPos, GetPos, GetAvaliable,
 * SetPos and CreateNextDoor. AddBoder fills a wall margin into the shared grid, and OpenDoor and
 * OpenNextDoor carve corridors from each door inward, recording the cells they overwrite in
 * openList. CreateScene then builds the MapScene from that grid and marks path data, and in birth,
 * boss, challenge and arena rooms it spawns players and calls Enter and EnterCreate. LoadAsset
 * must therefore run before door placement, and SetGrid, AddBoder and the door opening must run
 * before CreateScene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapRoom
{
    /// <summary>
    /// Registry of rooms keyed by roomId; the constructor adds every new room here, and that is how
    /// it keeps ids unique among registered rooms.
    /// </summary>
    public static Dictionary<int, MapRoom> roomDic = new Dictionary<int, MapRoom>();
    public int roomId; //地图房间id
    public bool isEnter;

    /// <summary>
    /// Origin of the room in the shared grid. Room cell (x, y) is global cell (offsetX + x, offsetY
    /// + y), and grid keys are globalX * 1000 + globalY. With offsets 100 and 100, cell (3, 4) has
    /// key 103104.
    /// </summary>
    public int offsetX;
    public int offsetY;
    public int mapSizeX;
    public int mapSizeY;

    public int mirrorType; //角色镜像：0正常 1 x、y互换 2左右镜像 3上下镜像 (MapSceneAsset.MirrorMap)

    public RoomType type; //地图房间类型
    public MapScene mapScene; //场景脚本
    public WorldMapResVo worldMapResVo; //设计师配置数据

    public MapSceneAsset mapPrefabAsset;

    //房间中的单位
    public List<Actor> boss = new List<Actor>();
    public List<Actor> enemys = new List<Actor>();
    public List<Actor> friends = new List<Actor>();
    public List<Actor> neutrals = new List<Actor>();
    public List<Actor> allUnits = new List<Actor>();
    public List<Actor> allDeadUnits = new List<Actor>();

    public uint worldBossId = 0;
    public uint normalMonsterGroup; //普通怪物波次组ID
    public uint arenaMonsterGroup; //竞技场怪物波次组ID
    public List<string> cageMonsterGroup = new List<string>(); //牢笼怪物ID
    public List<ChallengeLevelVo> challengeMonsterGroup = new List<ChallengeLevelVo>(); //禁魂试炼怪遍组信息

    /// <summary>
    /// Each entry is the lower index of a two-cell-wide door opening along that side, so a door at
    /// p occupies p and p + 1. GetAvaliable relies on this, and so does OpenDoor when it carves.
    /// </summary>
    public List<int> upPos = new List<int>(); //上门位置
    public List<int> downPos = new List<int>(); //下门位置
    public List<int> leftPos = new List<int>(); //左门位置
    public List<int> rightPos = new List<int>(); //右门位置
    public bool isBossDoor;
    /// <summary>
    /// Directions of the doors added by CreateNextDoor.
    /// </summary>
    public List<int> nextDoorDirect = new List<int>();

    public int mapDirect;
    /// <summary>
    /// Candidate door sides: 1 up, 2 down, 3 left, 4 right. RandPos removes a side once it has no
    /// free slot left, so this list only shrinks.
    /// </summary>
    public List<int> directs = new List<int> {1, 2, 3, 4};

    public List<MapRoomDoor> mapRoomDoor = new List<MapRoomDoor>(); //地图房间门

    private MapResourceItem openResourceItem;

    /// <summary>
    /// Global cells overwritten by RemoveObstacle. CreateScene hands them to MapScene.FlagDoor
    /// together with openResourceItem.
    /// </summary>
    private readonly List<Vector2> openList = new List<Vector2>(); //打开的房门列表
    /// <summary>
    /// Room-local cells that AddBoder filled with wall; CreateScene passes them to
    /// MapScene.CreateScene.
    /// </summary>
    private readonly List<Vector2> borderList = new List<Vector2>(); //边界列表
    /// <summary>
    /// LoadAsset replaces this with the asset's list. GetAvaliable filters it by edge row or column
    /// to drop door slots.
    /// </summary>
    private List<Vector2> forbidDoorPos = new List<Vector2>(); //禁止开门的格子坐标

    public MapRoom(RoomType roomType_, int offsetX_ = 100, int offsetY_ = 100)
    {
        //随机房间ID
        do
        {
            // Draws ids in 0..9999 from the map random stream until one is not in roomDic, then
            // registers this room under it.
            roomId = MathUtil.Range(0, 10000, MathRandomEnum.Map);
        } while (roomDic.ContainsKey(roomId));
        roomDic.Add(roomId, this);

        type = roomType_;

        offsetX = offsetX_;
        offsetY = offsetY_;
    }

    public void LoadAsset(MapSceneAsset asset, bool mirror = false)
    {
        mapPrefabAsset = MapSceneAsset.Clone(asset);

        if (mirror)
        {
            // Size and forbidden door cells are read after MirrorMap runs, so any change it makes
            // to them is taken up here.
            mirrorType = mapPrefabAsset.MirrorMap();
        }

        mapSizeX = mapPrefabAsset.mapSizeX;
        mapSizeY = mapPrefabAsset.mapSizeY;

        forbidDoorPos = mapPrefabAsset.forbidDoorPos;
    }

    /// <summary>
    /// Depends on earlier setup. openList and openResourceItem come from OpenDoor or OpenNextDoor,
    /// and mapRoomGird comes from SetGrid.
    /// </summary>
    public void CreateScene()
    {
        //创建房间
        mapScene = new GameObject("Terrain").AddComponent<MapScene>();
        mapScene.mapRoom = this;
        mapScene.offsetX = offsetX;
        mapScene.offsetY = offsetY;
        mapScene.Clone(mapPrefabAsset);
        mapScene.FlagDoor(openList, openResourceItem);
        mapScene.GenerateStoneWallAndEdge();
        mapScene.CreateScene(mapRoomGird, borderList);
        mapScene.UpdateCollider();

        //设置行走点
        var layer = mapScene.layers.IndexOf(MapEditorSortLayer.Floor1);
        var count = 0;
        // Without a Floor1 layer no hole marks are set. Layer positions pack x * 1000 + y, so 3004
        // becomes room cell (3, 4) before the offsets are added.
        if (layer != -1)
        {
            var mapLayerItem = mapScene.layerItems[layer];
            count = mapLayerItem.items.Count;
            for (var i = 0; i < count; i++)
            {
                if (mapLayerItem.items[i].itemType == MapEditorItemType.Hole ||
                    mapLayerItem.items[i].itemType == MapEditorItemType.DeepWater)
                {
                    var pos = mapLayerItem.posList[i];
                    MapManager.SetPathHoleData(new Vector2(offsetX + pos / 1000, offsetY + pos % 1000), true);
                }
            }
        }

        // Every walkable cell, shifted to global coordinates, is marked both as path and as hole
        // data.
        count = mapScene.walkableList.Count;
        for (var j = 0; j < count; j++)
        {
            var pos = mapScene.walkableList[j] + new Vector2(offsetX, offsetY);
            MapManager.SetPathData(pos, true);
            MapManager.SetPathHoleData(pos, true);
        }

        // Only these room types spawn players when the scene is built; other rooms get their
        // content later through EnterCreate.
        if (type == RoomType.Birth || type == RoomType.Boss || type == RoomType.Challenge ||
            type == RoomType.Arena) //终点和出生点
        {
            if (NetProxy.isMultPlayer)
            {
                //多人
                var index = 0;
                // Each networked actor takes the birth point at its enumeration index, so birthPos
                // needs at least as many entries as actorDatas. An actor at 0 HP is revived with
                // the HP from parameter "79". Only the local user's actor calls Enter, so the room
                // mask and currRoom follow the local player.
                foreach (var data in NetProxy.actorDatas)
                {
                    if (data.Value.currHp == 0)
                    {
                        data.Value.currHp = uint.Parse(ParameterCFG.items["79"].Value);
                    }
                    var pos = MapManager.GetPos(mapScene.birthPos[index] + new Vector2(offsetX, offsetY));
                    Singleton<MapManager>.Instance.CreatePlayer(data.Key, data.Value, pos, CampType.Friend, roomId);
                    if (NetProxy.userId == data.Key)
                    {
                        Enter(pos);
                    }
                    index++;
                }
            }
            else
            {
                //单人
                var randomIndex = UnityEngine.Random.Range(0, mapScene.birthPos.Count);
                var pos = MapManager.GetPos(mapScene.birthPos[randomIndex] + new Vector2(offsetX, offsetY));
                Singleton<MapManager>.Instance.CreatePlayer(NetProxy.userId, GameData.myData, pos, CampType.Friend,
                    roomId);
                Enter(pos);
            }
            EnterCreate(GameData.myself);
        }
    }

    public Vector2 RandPos()
    {
        // Returns a random walkable cell in global grid coordinates, drawn from the map random
        // stream.
        return mapScene.walkableList[MathUtil.Range(0, mapScene.walkableList.Count, MathRandomEnum.Map)]
               + new Vector2(offsetX, offsetY);
    }

    public void CreateAppoint()
    {
        // Consumes the scene's appointed monster and gift lists, removing each entry after
        // spawning it, so a later call creates nothing again.
        while (mapScene.appointMonsters.Count > 0)
        {
            var id = mapScene.appointMonsters[0].id;
            Singleton<MapManager>.Instance.CreateMonster((uint) id,
                new List<Vector2> {mapScene.appointMonsters[0].pos},
                offsetX, offsetY, roomId, 0);
            mapScene.appointMonsters.RemoveAt(0);
        }

        // The gift sound plays once, before the gifts are dropped, and only when there is at least
        // one gift.
        if (mapScene.appointGifts.Count > 0)
        {
            Singleton<AudioManager>.Instance.Play(AudioCFG.items["2024"].Value);
        }

        while (mapScene.appointGifts.Count > 0)
        {
            var itemId = Singleton<MapManager>.Instance.GetGiftId((GiftType) mapScene.appointGifts[0].id);
            Singleton<MapManager>.Instance.CreateDropBox(itemId,
                mapScene.appointGifts[0].pos + new Vector2(offsetX, offsetY));
            mapScene.appointGifts.RemoveAt(0);
        }
    }

    /// <summary>
    /// Makes EnterCreate spawn room content only the first time. isEnter and the EnterInRoom event
    /// are still set on every call.
    /// </summary>
    private bool isCreate;

    public void EnterCreate(Actor actor)
    {
        isEnter = true;
        if (!isCreate)
        {
            isCreate = true;
            CreateAppoint();
            if (type == RoomType.Normal) //野怪房间
            {
                if (worldBossId > 0)
                {
                    // The view name is built from the current world number, for example world 2
                    // gives "World2BossAppear".
                    Singleton<UIManager>.Instance.OpenView("World" + Singleton<MapManager>.Instance.currWorld + "BossAppear");
                }
                Singleton<MapManager>.Instance.CreateMonster(normalMonsterGroup, mapScene.monsterPos, offsetX, offsetY,
                    roomId, worldBossId);
            }
            else if (type == RoomType.Cage)
            {
                // An actor owning an EnterCageRoomAddHP decoration is healed by Parameter1. If the
                // decoration has an effect, that effect is spawned at the actor and destroyed
                // after one second.
                var decorationVo = ItemUtil.IsHaveDecorationType(DecorationType.EnterCageRoomAddHP, actor);
                if (decorationVo != null)
                {
                    actor.AddHp(uint.Parse(decorationVo.Parameter1));
                    if (decorationVo.FxRes != string.Empty)
                    {
                        Singleton<ResourceManager>.Instance.LoadEffect(decorationVo.FxRes,
                            effect =>
                            {
                                var obj = (GameObject) Object.Instantiate(effect, actor.transform.position,
                                    Quaternion.identity);
                                Object.Destroy(obj, 1);
                            });
                    }
                }

                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2015"].Value);
                for (var i = 0; i < mapRoomDoor.Count; i++)
                {
                    var roomDoor = mapRoomDoor[i];
                    // Doors to or from a hidden room get no lock.
                    if (roomDoor.room1.type == RoomType.Hide || roomDoor.room2.type == RoomType.Hide)
                    {
                        continue;
                    }
                    var pos = MapManager.GetPos(roomDoor.pos + new Vector2(offsetX, offsetY));
                    // Doors on x = -0.5 or x = mapSizeX - 0.5 lie on a side wall and use the
                    // vertical lock; all others use the horizontal one. Bottom locks are nudged up
                    // 0.18 and top locks down 0.18, and right-side locks are turned 180 degrees
                    // about y.
                    Singleton<ResourceManager>.Instance.LoadMapItem(
                        roomDoor.pos.x == -0.5f || roomDoor.pos.x == mapSizeX - 0.5f ? "RoomLock_V" : "RoomLock_H",
                        door =>
                        {
                            if (roomDoor.pos.y == -0.5f)
                            {
                                pos += new Vector2(0, 0.18f);
                            }
                            else if (roomDoor.pos.y == mapSizeY - 0.5f)
                            {
                                pos += new Vector2(0, -0.18f);
                            }
                            var obj = (GameObject) Object.Instantiate(door, pos, Quaternion.identity);
                            if (roomDoor.pos.x == mapSizeX - 0.5f)
                            {
                                obj.transform.eulerAngles = new Vector3(0, 180, 0);
                            }
                        });
                }

                // Only the local player in multiplayer sends this. Each other user gets a transfer
                // to a grid cell found near the local player, using the private random stream.
                if (actor.uid == NetProxy.userId && NetProxy.isMultPlayer)
                {
                    for (var i = 0; i < NetProxy.roomInfo.UserInfos.Count; i++)
                    {
                        if (NetProxy.roomInfo.UserInfos[i].UserId != NetProxy.userId)
                        {
                            NetSend.Trans(NetProxy.roomInfo.UserInfos[i].UserId, MapManager.FindGridByRange(
                                              GameData.myself.transform.position, 2, 1,
                                              MathUtil.GetRand(MathRandomEnum.Private)));
                        }
                    }
                }
                mapScene.StartCage(cageMonsterGroup);
            }
            else if (type == RoomType.Altar)
            {
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2018"].Value);
            }
            else if (type == RoomType.Challenge)
            {
                mapScene.StartChallenge(challengeMonsterGroup);
            }
            else if (type == RoomType.Arena)
            {
                Singleton<MapManager>.Instance.CreateMonster(arenaMonsterGroup, mapScene.monsterPos, offsetX, offsetY,
                    roomId, 0);
            }
        }

        // Dispatched on every call, whether or not content was created.
        EventSystem.DispatchEvent(EventType.EnterInRoom, this);
    }

    /// <summary>
    /// Shows the room's enemies, opens the room mask at p and makes this the MapManager's current
    /// room.
    /// </summary>
    public void Enter(Vector3 p)
    {
        //怪物显示
        for (var i = 0; i < enemys.Count; i++)
        {
            enemys[i].SetVisible(true);
        }
        mapScene.roomMask.ChangeStatus(true, p);
        Singleton<MapManager>.Instance.currRoom = this;
        EventSystem.DispatchEvent(EventType.EnterRoom, this);
    }

    public void Leave(Vector3 pos)
    {
        // In multiplayer, returns without hiding anything while any room member's actor, as found
        // by SceneBase.Find, still has this room as its mapRoom.
        if (NetProxy.isMultPlayer)
        {
            for (var i = 0; i < NetProxy.roomInfo.UserInfos.Count; i++)
            {
                var actor = SceneBase.Find(NetProxy.roomInfo.UserInfos[i].UserId);
                if (actor is Actor && (actor as Actor).mapRoom.roomId == roomId)
                {
                    return;
                }
            }
        }
        mapScene.roomMask.ChangeStatus(false, pos);

        //怪物显示
        for (var i = 0; i < enemys.Count; i++)
        {
            enemys[i].SetVisible(false);
        }
    }

    /// <summary>
    /// Checks only room2 of this room's doors, that is, the neighbour recorded by SetPos.
    /// </summary>
    public bool ContainRoom(MapRoom room)
    {
        for (var i = 0; i < mapRoomDoor.Count; i++)
        {
            if (mapRoomDoor[i].room2 == room)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks a side and returns a free slot on it through direct. A nonzero initDirect is tried
    /// first. If that side has no slot, it is removed from directs and the method recurses with
    /// initDirect set to 0, so later tries are random. For example, with initDirect 3 and the left
    /// side full, directs becomes {1, 2, 4} and a random one of those is tried next.
    /// </summary>
    public int RandPos(int initDirect, out int direct)
    {
        if (directs.Count == 0)
        {
            direct = 0;
            // Zero doubles as the "no door possible" result. Here direct is 0 too, which tells it
            // from a real door at column or row 0; GetPos cannot tell them apart.
            return 0;
        }
        if (initDirect == 0)
        {
            // Random side among those still in directs, drawn from the map stream.
            direct = directs[MathUtil.Range(0, directs.Count, MathRandomEnum.Map)];
        }
        else
        {
            direct = initDirect;
            initDirect = 0;
        }
        var list = GetAvaliable(direct);
        if (list.Count == 0)
        {
            directs.Remove(direct);
            return RandPos(initDirect, out direct);
        }
        return list[MathUtil.Range(0, list.Count, MathRandomEnum.Map)];
    }

    public int GetPos(int direct)
    {
        var list = GetAvaliable(direct);
        // Unlike RandPos this tries only the given side and does not shrink directs. Zero stands
        // both for "none" and for slot 0.
        return list.Count == 0 ? 0 : list[MathUtil.Range(0, list.Count, MathRandomEnum.Map)];
    }

    /// <summary>
    /// Returns every p where cells p and p + 1 on that edge are both free: not forbidden and not
    /// used by an existing door. Take mapSizeX 6, upPos {2}, and a forbidden top cell at x 5. The
    /// candidates 0..5 lose 5, then 2 and 3, leaving {0, 1, 4}. Only 0 is followed by 0 + 1, so the
    /// result is {0}. A direction outside 1..4 gives an empty list.
    /// </summary>
    public List<int> GetAvaliable(int direct)
    {
        var list = new List<int>();
        var posList = new List<int>();
        var exclusions = new List<Vector2>();
        if (direct == 1)
        {
            // Up doors sit on the top row, so only forbidden cells with y == mapSizeY - 1 apply.
            // Slots along the top and bottom edges are x indices.
            exclusions = forbidDoorPos.Where(pos => pos.y == mapSizeY - 1).ToList();
            list = upPos;
            for (var i = 0; i < mapSizeX; i++)
            {
                posList.Add(i);
            }
        }
        else if (direct == 2)
        {
            exclusions = forbidDoorPos.Where(pos => pos.y == 0).ToList();
            list = downPos;
            for (var i = 0; i < mapSizeX; i++)
            {
                posList.Add(i);
            }
        }
        else if (direct == 3)
        {
            // Side doors use y indices, checked against forbidden cells in column 0 or column
            // mapSizeX - 1.
            exclusions = forbidDoorPos.Where(pos => pos.x == 0).ToList();
            list = leftPos;
            for (var i = 0; i < mapSizeY; i++)
            {
                posList.Add(i);
            }
        }
        else if (direct == 4)
        {
            exclusions = forbidDoorPos.Where(pos => pos.x == mapSizeX - 1).ToList();
            list = rightPos;
            for (var i = 0; i < mapSizeY; i++)
            {
                posList.Add(i);
            }
        }
        for (var i = 0; i < exclusions.Count; i++)
        {
            posList.Remove(direct == 1 || direct == 2 ? (int) exclusions[i].x : (int) exclusions[i].y);
        }
        for (var i = 0; i < list.Count; i++)
        {
            // Removing both p and p + 1 of each existing door also blocks a new door at p - 1,
            // which would overlap it.
            posList.Remove(list[i]);
            posList.Remove(list[i] + 1);
        }
        var posList2 = new List<int>();
        // Keeps only the start of each consecutive pair. Gaps left by the removals break the
        // pairs, so overlapping or forbidden slots drop out.
        for (var i = 0; i < posList.Count - 1; i++)
        {
            if (posList[i] + 1 == posList[i + 1])
            {
                posList2.Add(posList[i]);
            }
        }
        return posList2;
    }

    //p：传进来的n坐标，set某个门固定在某个方向
    public void SetPos(int direct, int pos, MapRoom room)
    {
        // The door position lies half a cell outside the edge: y = mapSizeY - 0.5 on top, y = -0.5
        // at the bottom, x = -0.5 on the left and x = mapSizeX - 0.5 on the right. This room is
        // room1 and the given room is room2.
        if (direct == 1)
        {
            upPos.Add(pos);
            mapRoomDoor.Add(new MapRoomDoor(direct, new Vector2(pos, mapSizeY - 0.5f), this, room));
        }
        else if (direct == 2)
        {
            downPos.Add(pos);
            mapRoomDoor.Add(new MapRoomDoor(direct, new Vector2(pos, -0.5f), this, room));
        }
        else if (direct == 3)
        {
            leftPos.Add(pos);
            mapRoomDoor.Add(new MapRoomDoor(direct, new Vector2(-0.5f, pos), this, room));
        }
        else if (direct == 4)
        {
            rightPos.Add(pos);
            mapRoomDoor.Add(new MapRoomDoor(direct, new Vector2(mapSizeX - 0.5f, pos), this, room));
        }
    }

    /// <summary>
    /// Shared grid keyed by globalX * 1000 + globalY; CreateScene passes it to
    /// MapScene.CreateScene.
    /// </summary>
    private Dictionary<int, MapResourceItem> mapRoomGird; //房间格子

    public void SetGrid(Dictionary<int, MapResourceItem> mapGird)
    {
        mapRoomGird = mapGird;
    }

    ///<summary>
    ///填充墙
    ///</summary>
    public void AddBoder(MapResourceItem mapResourceItem, Dictionary<int, MapResourceItem> mapGird)
    {
        // Covers the room plus a five-cell margin on each side. Only keys not yet present get the
        // wall item, so cells already set, such as the room's own cells or a neighbour's, are
        // kept. With offsets 100 and 100, local (-1, 0) has key 99100.
        for (var j = -5; j < mapSizeX + 5; j++)
        {
            for (var k = -5; k < mapSizeY + 5; k++)
            {
                if (mapGird.ContainsKey((j + offsetX) * 1000 + k + offsetY))
                {
                    continue;
                }
                mapGird.Add((j + offsetX) * 1000 + k + offsetY, mapResourceItem);
                borderList.Add(new Vector2(j, k));
            }
        }
    }

    #region 关卡青王怒吼

    /// <summary>
    /// Each level type gets its own free slot on the top edge, and types with no slot left are
    /// skipped. The corridor is carved from the top row downward until it reaches a pair of cells
    /// that are already path; row 0 is never touched.
    /// </summary>
    public void OpenNextDoor(MapResourceItem mapResourceItem, Dictionary<int, MapResourceItem> mapGird,
        List<LevelType> levelTypes)
    {
        openResourceItem = mapResourceItem;

        for (var i = 0; i < levelTypes.Count; i++)
        {
            var listUp = GetAvaliable(1);
            if (listUp.Count > 0)
            {
                var p = listUp[MathUtil.Range(0, listUp.Count, MathRandomEnum.Map)];
                CreateNextDoor(1, p, levelTypes[i]);
                for (var j = mapSizeY - 1; j > 0; j--)
                {
                    var pos1 = new Vector2(offsetX + p, offsetY + j);
                    var pos2 = new Vector2(offsetX + p + 1, offsetY + j);
                    if (RemoveObstacle(pos1, pos2, mapResourceItem, mapGird))
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recording p in the side list makes GetAvaliable exclude that slot from then on. isBossDoor
    /// reflects only the latest call.
    /// </summary>
    private void CreateNextDoor(int direct, int p, LevelType levelType)
    {
        var pos = Vector2.zero;
        isBossDoor = levelType == LevelType.Boss;
        nextDoorDirect.Add(direct);
        if (direct == 1)
        {
            upPos.Add(p);
            // Top and bottom doors are placed at the edge cell at p. Side doors are placed at p +
            // 1.
            pos = MapManager.GetPos(new Vector2(offsetX + p, offsetY + mapSizeY - 1));
        }
        else if (direct == 2)
        {
            downPos.Add(p);
            pos = MapManager.GetPos(new Vector2(offsetX + p, offsetY));
        }
        else if (direct == 3)
        {
            leftPos.Add(p);
            pos = MapManager.GetPos(new Vector2(offsetX, offsetY + p + 1));
        }
        else if (direct == 4)
        {
            rightPos.Add(p);
            pos = MapManager.GetPos(new Vector2(offsetX + mapSizeX - 1, offsetY + p + 1));
        }

        var doorName = string.Empty;
        if (levelType == LevelType.Boss)
        {
            doorName = "NextBossDoor";
        }
        else
        {
            // Boss levels always use the boss door prefab. Otherwise the prefab depends on the
            // side, and left doors are turned 180 degrees.
            doorName = direct == 1 ? "NextDoorUp" : (direct == 2 ? "NextDoorDown" : "NextDoorSide");
        }

        Singleton<ResourceManager>.Instance.LoadMapItem(doorName,
            door =>
            {
                var final = (GameObject) Object.Instantiate(door, pos, Quaternion.identity);
                var nextDoor = final.GetComponent<NextDoor>();
                nextDoor.levelType = levelType;
                nextDoor.mapRoom = this;
                final.transform.eulerAngles = new Vector3(0, direct == 3 ? 180 : 0, 0);
            });
    }

    /// <summary>
    /// For every recorded door, walks inward from its edge and overwrites two-wide cell pairs with
    /// the open item until it reaches a pair that is already path. Top doors start at the top row
    /// and right doors at the last column, and those two loops stop before index 0. Bottom and left
    /// doors start at index 0.
    /// </summary>
    public void OpenDoor(MapResourceItem mapResourceItem, Dictionary<int, MapResourceItem> mapGird)
    {
        openResourceItem = mapResourceItem;
        for (var i = 0; i < upPos.Count; i++)
        {
            for (var j = mapSizeY - 1; j > 0; j--)
            {
                var pos1 = new Vector2(offsetX + upPos[i], offsetY + j);
                var pos2 = new Vector2(offsetX + upPos[i] + 1, offsetY + j);
                if (RemoveObstacle(pos1, pos2, mapResourceItem, mapGird))
                {
                    break;
                }
            }
        }
        for (var i = 0; i < downPos.Count; i++)
        {
            for (var j = 0; j < mapSizeY; j++)
            {
                var pos1 = new Vector2(offsetX + downPos[i], offsetY + j);
                var pos2 = new Vector2(offsetX + downPos[i] + 1, offsetY + j);
                if (RemoveObstacle(pos1, pos2, mapResourceItem, mapGird))
                {
                    break;
                }
            }
        }
        for (var i = 0; i < leftPos.Count; i++)
        {
            for (var j = 0; j < mapSizeX; j++)
            {
                var pos1 = new Vector2(offsetX + j, offsetY + leftPos[i]);
                var pos2 = new Vector2(offsetX + j, offsetY + leftPos[i] + 1);
                if (RemoveObstacle(pos1, pos2, mapResourceItem, mapGird))
                {
                    break;
                }
            }
        }
        for (var i = 0; i < rightPos.Count; i++)
        {
            for (var j = mapSizeX - 1; j > 0; j--)
            {
                var pos1 = new Vector2(offsetX + j, offsetY + rightPos[i]);
                var pos2 = new Vector2(offsetX + j, offsetY + rightPos[i] + 1);
                if (RemoveObstacle(pos1, pos2, mapResourceItem, mapGird))
                {
                    break;
                }
            }
        }
    }

    private bool RemoveObstacle(Vector2 pos1, Vector2 pos2, MapResourceItem mapResourceItem,
        Dictionary<int, MapResourceItem> mapGird)
    {
        // Keys use the global cell, so (103, 109) gives 103109. Both keys must already exist in
        // the grid.
        var count = (int)pos1.x * 1000 + (int)pos1.y;
        var nextCount = (int)pos2.x * 1000 + (int)pos2.y;
        // Returns true without changes once both cells are path, which ends the caller's carving
        // loop. Otherwise both cells are recorded in openList and replaced by the open item.
        if (mapGird[count].isPath && mapGird[nextCount].isPath)
        {
            return true;
        }
        openList.Add(pos1);
        openList.Add(pos2);
        mapGird[count] = mapResourceItem;
        mapGird[nextCount] = mapResourceItem;
        return false;
    }

    #endregion
}

/// <summary>
/// Links two rooms through a door, where pos is the half-cell edge position set by SetPos and
/// direct uses 1 up, 2 down, 3 left, 4 right.
/// </summary>
public class MapRoomDoor
{
    public int type; //0不处理 1开传送门 2开房门
    public int direct; //方向 1上 2下 3左 4右
    public Vector2 pos; //坐标值
    public MapRoom room1; //房子1
    public MapRoom room2; //房子2
    public MapRoomDoor(int d, Vector2 p, MapRoom r1, MapRoom r2, int t = 0)
    {
        direct = d;
        pos = p;
        room1 = r1;
        room2 = r2;
        type = t;
    }
}
