/*
 * Builds an offline one-room world for single-unit tests. The constructor finds the folder holding
 * Game.sln, reads every config table from its data folder, fixes the random seed, clears the
 * static room and path tables and turns multiplayer off. It then builds a 12 x 10 room, passes
 * every cell to MapManager.SetPathData, wires MapManager and the camera, and builds the hero,
 * which becomes GameData.myself. Dispose restores the shared statics for the next test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// A monster or boss of data/ from its ActorCFG row, prefab and skills, in a 12 x 10 room (grid x, y at world 0.2 x, 0.2 y)
/// with the hero as GameData.myself at (1.2, 0.4).
/// </summary>
public abstract class RoomFrames : Frames
{
    /// <summary>
    /// Captured at field initialisation, before the constructor repoints streamingAssetsPath, so
    /// Dispose can restore it.
    /// </summary>
    private readonly string dataFolder = Application.streamingAssetsPath;
    protected readonly MapRoom room;
    protected readonly MapManager map;
    protected readonly Player hero;

    protected RoomFrames(RoomType roomType, SceneType sceneType)
    {
        string dir = System.AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        string data = Path.Combine(dir, "data");
        Application.streamingAssetsPath = data;
        CfgFiles.Init();
        foreach (var table in CfgFiles.files)
        {
            using FileStream stream = File.OpenRead(Path.Combine(data, "config", table.Key + ".bytes"));
            // Each table in CfgFiles.files reads its own config/<key>.bytes, so every registered
            // table needs that file.
            table.Value.Read(new BinaryReader(stream));
        }
        MathUtil.SetSeed(1);
        MapRoom.roomDic.Clear();
        MapManager.mapPathData.Clear();
        NetProxy.isMultPlayer = NetProxy.isConnected = false;
        NetProxy.gameInfo = new GameInfo();

        room = new MapRoom(roomType, 0, 0) { mapSizeX = 12, mapSizeY = 10 };
        room.mapScene = new GameObject("map").AddComponent<MapScene>();
        room.mapScene.birthPos = new List<Vector2> { new Vector2(6, 2) };
        room.mapScene.monsterPos = new List<Vector2> { new Vector2(3, 5), new Vector2(9, 5), new Vector2(6, 5) };
        room.mapScene.transPos = new List<Vector2> { new Vector2(6, 4) };
        // i / 10 is integer division, so the 120 cells cover x 0 to 11 and y 0 to 9; for example,
        // i = 37 gives (3, 7).
        for (int i = 0; i < 120; i++) MapManager.SetPathData(new Vector2(i / 10, i % 10));
        map = Singleton<MapManager>.Instance;
        Singleton<CameraManager>.Instance.mainCamera = new GameObject("camera").AddComponent<Camera>();
        Singleton<CameraManager>.Instance.cameraEffect = new GameObject("cameraEffect");
        map.currRoom = room;
        map.sceneType = sceneType;
        map.currLevel = 1;
        map.currWorldVo = WorldCFG.items["1"];

        GameObject body = new GameObject("hero");
        body.layer = LayerUtil.LayerToPlayer();
        // At 0.2 world units per cell this is grid (6, 2), the room's birth position.
        body.transform.position = new Vector3(1.2f, 0.4f, 0);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Movement>();
        body.AddComponent<AnimationManager>();
        new GameObject("Body").AddComponent<Animator>().transform.SetParent(body.transform);
        CircleCollider2D circle = body.AddComponent<CircleCollider2D>();
        circle.radius = 0.08f;
        hero = body.AddComponent<Player>();
        hero.obstacleCollider = hero.circleCollider2D = circle;
        hero.actorData = new ActorData(1, 1) { actor = hero };
        hero.actorData.elements.Add(2);
        hero.campType = CampType.Friend;
        hero.uid = SceneBase.RandUniqueId();
        hero.Register();
        hero.EnterRoom(room);
        GameData.myself = hero;
        GameData.myData = hero.actorData;
    }

    public override void Dispose()
    {
        base.Dispose();
        Application.streamingAssetsPath = dataFolder;
        MapRoom.roomDic.Clear();
        MapManager.mapPathData.Clear();
        // Emptied so the next CfgFiles.Init starts from no tables.
        CfgFiles.files.Clear();
        Time.timeScale = 1;
    }

    /// <summary>Brings the unit down to the given share of its max hp with one hit from the hero.</summary>
    protected void HurtTo(Actor unit, float share)
    {
        // The unit must be at or above the target already: with maxHp 200, currHp 200 and share
        // 0.25, the hit is 200 - 50 = 150, which leaves 50.
        uint damage = unit.actorData.currHp - (uint)(unit.actorData.maxHp * share);
        unit.ReduceHp(hero, new SkillLevelVo { BaseDamage = damage.ToString(), Buff = "", BuffFigure = "" });
    }
}
