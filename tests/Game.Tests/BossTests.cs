using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The bosses from their prefabs and sample tables in data/, in a boss stage room with the hero as GameData.myself.
/// </summary>
public class BossTests : Frames
{
    private readonly string dataFolder = Application.streamingAssetsPath;
    private readonly MapRoom room;
    private readonly MapManager map;

    public BossTests()
    {
        string dir = System.AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        string data = Path.Combine(Path.GetTempPath(), "boss-tests");
        if (Directory.Exists(data)) Directory.Delete(data, true);
        foreach (string folder in new[] { "config", "prefabs" })
        {
            foreach (string file in Directory.GetFiles(Path.Combine(dir, "data", folder), "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(data, Path.GetRelativePath(Path.Combine(dir, "data"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
        }
        // The head bar is issue 13's prefab; a plain one stands in here until it is in main.
        Directory.CreateDirectory(Path.Combine(data, "prefabs", "gui"));
        if (!File.Exists(Path.Combine(data, "prefabs", "gui", "ActorHeadBar.json"))) File.WriteAllText(Path.Combine(data, "prefabs", "gui", "ActorHeadBar.json"), "{ \"components\": [ { \"type\": \"HeadBar\", \"hpBar\": \"/Hp\" } ], \"children\": [ { \"name\": \"Hp\", \"components\": [ { \"type\": \"HpBar\" } ] } ] }");
        Application.streamingAssetsPath = data;
        CfgFiles.Init();
        foreach (var table in CfgFiles.files)
        {
            using FileStream stream = File.OpenRead(Path.Combine(data, "config", table.Key + ".bytes"));
            table.Value.Read(new BinaryReader(stream));
        }
        MathUtil.SetSeed(1);
        MapRoom.roomDic.Clear();
        NetProxy.isMultPlayer = false;
        NetProxy.gameInfo = new GameInfo();
        room = new MapRoom(RoomType.Boss);
        room.mapScene = new GameObject("map").AddComponent<MapScene>();
        room.mapScene.transPos = new System.Collections.Generic.List<Vector2> { new Vector2(5, 5) };
        map = Singleton<MapManager>.Instance;
        map.currRoom = room;
        map.sceneType = SceneType.Boss;
        map.currLevel = 1;
        map.currWorldVo = WorldCFG.items["1"];
        GameData.myself = new GameObject("hero").AddComponent<Player>();
        GameData.myself.actorData = new ActorData(1, 1);
        GameData.myself.actorData.actor = GameData.myself;
        GameData.myself.obstacleCollider = GameData.myself.gameObject.AddComponent<CircleCollider2D>();
        GameData.myself.campType = CampType.Friend;
        GameData.myself.gameObject.layer = LayerUtil.LayerToPlayer();
        GameData.myself.EnterRoom(room);
    }

    public override void Dispose()
    {
        base.Dispose();
        Application.streamingAssetsPath = dataFolder;
        MapRoom.roomDic.Clear();
        CfgFiles.files.Clear();
    }

    /// <summary>The boss of the world's boss stage, as MapManager creates it from its ActorCFG row and prefab.</summary>
    private T Boss<T>(uint id, Vector2 pos) where T : Monster
    {
        map.CreateActor(id, pos, CampType.Enemy, room.roomId);
        Host.Step();
        return Object.FindObjectsOfType<T>().Single();
    }

    private static SkillLevelVo Hit(uint damage)
    {
        return new SkillLevelVo { BaseDamage = damage.ToString(), Buff = "", BuffFigure = "" };
    }

    [Fact]
    public void YetiSlamsThenFightsOnAndRevivesOnceBeforeItsDeathEndsTheStage()
    {
        ActorCFG.items["1099_1"].Skills = "5098_1";
        Yeti yeti = Boss<Yeti>(1099, new Vector2(0.3f, 0));
        uint heroHp = GameData.myself.actorData.currHp;

        Host.Wait(1.5f);
        Assert.True(GameData.myself.actorData.currHp < heroHp);
        Assert.Null(yeti.magicBase);
        Assert.False(yeti.hasCreateMagic);
        heroHp = GameData.myself.actorData.currHp;
        Host.Wait(7f);
        Assert.True(GameData.myself.actorData.currHp < heroHp);

        yeti.ReduceHp(GameData.myself, Hit(10000));
        Assert.False(yeti.isDead);
        Assert.True(yeti.isImmune);
        Assert.Equal(AnimationName.Broken, yeti.animationManager.currName);
        Host.Wait(7f);
        Assert.Equal(yeti.actorData.maxHp, yeti.actorData.currHp);
        Assert.False(yeti.isImmune);

        yeti.ReduceHp(GameData.myself, Hit(10000));
        Assert.True(yeti.isDead);
        Assert.Empty(room.boss);
        Host.Step();
        Assert.NotNull(GameObject.Find("NextStageDoor(Clone)"));
    }
}
