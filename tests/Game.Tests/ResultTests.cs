/*
 * Runs a single player's death, revive and result screens against a GameServer in the test
 * process. The constructor fills the base class's data folder with the repo's config tables and
 * the prefabs the views need. EnterLevel starts the server, connects and logs a fresh account in
 * through the game's NetProxy statics, then puts the hero in a level room. Tests drive the result
 * views and wait, with Until, for server replies to reach NetProxy.gameInfo or the accounts file
 * that SavedRun reads. Dispose stops the server and puts back the static address and connection
 * flag, since these statics are shared by every test.
 */
extern alias server;
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Death, revive, retreat and the run's results: a hero in a level, logged in to the server stand-in in-process.
/// </summary>
public class ResultTests : DataFrames
{
    /// <summary>
    /// A new server per test instance, started only by EnterLevel.
    /// </summary>
    private readonly server::GameServer game = new server::GameServer();
    /// <summary>
    /// The address and port are saved here so that Dispose can restore what EnterLevel overwrites.
    /// </summary>
    private readonly string[] settings = { Define.ServerHost };
    private readonly ushort port = Define.ServerPort;
    private Player hero;

    public ResultTests()
    {
        string repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "Game.sln"))) repo = Path.GetDirectoryName(repo);
        Directory.CreateDirectory(Path.Combine(data, "config"));
        // File.Copy without overwrite throws if the file already exists.
        foreach (string file in Directory.GetFiles(Path.Combine(repo, "data", "config"))) File.Copy(file, Path.Combine(data, "config", Path.GetFileName(file)));
        // Only the two result views use the repo's real prefabs; those below are minimal JSON with
        // just the components the tests touch.
        foreach (string view in new[] { "LevelResultView", "LevelResultDetailView" })
        {
            Write("prefabs/gui/" + view + ".json", File.ReadAllText(Path.Combine(repo, "data", "prefabs", "gui", view + ".json")));
        }
        Write("prefabs/gui/MainUI.json", "{ \"components\": [ { \"type\": \"MainUI\" } ] }");
        Write("prefabs/Scene.json", "{ \"children\": [ { \"components\": [ { \"type\": \"CameraManager\" } ] }, { \"components\": [ { \"type\": \"Loading\" }, { \"type\": \"CanvasGroup\" } ] } ] }");
        Write("prefabs/gui/HeadSkill.json", "{ \"components\": [ { \"type\": \"HeadSkill\" } ] }");
        Write("prefabs/avatar/Hero_1.json", "{ \"components\": [ { \"type\": \"AnimationManager\" }, { \"type\": \"Player\" } ] }");
        Singleton<ResourceManager>.Instance.LoadConfig(ab =>
        {
            CfgFiles.Init();
            // Each config table is read from the bundle asset named after its key plus .bytes.
            foreach (var item in CfgFiles.files) item.Value.Read(new BinaryReader(new MemoryStream(ab.LoadAsset<TextAsset>(item.Key + ".bytes").bytes)));
        });
        LanguageManager.Init();
        // A fixed seed keeps random draws the same on every run.
        MathUtil.SetSeed(1);
        game.TablesFolder = Path.Combine(repo, "data", "tables");
    }

    public override void Dispose()
    {
        game.Stop();
        // The death view turns the camera back while the camera is still there.
        Singleton<WindowManager>.Instance.CloseAllWindow();
        base.Dispose();
        Define.ServerHost = settings[0];
        Define.ServerPort = port;
        // Clearing the static flag makes the next EnterLevel wait for a connection of its own.
        NetProxy.isConnected = false;
    }

    /// <summary>Frames (with the events StartUp's Update hands out) until done, or fails.</summary>
    private static void Until(Func<bool> done, int frames = 500)
    {
        // At most frames rounds, each a Host.Step, an EventSystem.Update and a 2 ms sleep. The
        // last check asserts, so running out fails the test instead of returning.
        for (int i = 0; i < frames && !done(); i++)
        {
            Host.Step();
            EventSystem.Update();
            System.Threading.Thread.Sleep(2);
        }
        Assert.True(done());
    }

    /// <summary>Logs a new account in (its run starts at 1-1) and puts its hero in a level room with the HUD.</summary>
    private void EnterLevel(uint diamonds)
    {
        game.StartDiamonds = diamonds;
        // Started with port 0; the port actually used is read back from game.Port for the client.
        game.Start(0, Path.Combine(data, "accounts.json"));
        Define.ServerHost = "127.0.0.1";
        Define.ServerPort = (ushort)game.Port;
        // Clears the static state a previous test left, so the Until calls below wait for this
        // login.
        NetProxy.isConnected = false;
        NetProxy.isMultPlayer = false;
        NetProxy.userId = 0;
        Singleton<NetManager>.Instance.Connect();
        Until(() => NetProxy.isConnected);
        // A new id on every call makes each test a fresh account.
        NetSend.LoginUser(Platform.Wechat, "hero" + Guid.NewGuid().ToString("N"));
        Until(() => NetProxy.userId != 0);
        UnityEngine.Object.Instantiate(AssetBundle.LoadFromFile(Path.Combine(data, "prefabs")).LoadAsset<GameObject>("Scene"));

        MapManager map = Singleton<MapManager>.Instance;
        map.sceneType = SceneType.Level;
        map.currLevel = NetProxy.shortInfo.Level;
        map.currWorld = NetProxy.shortInfo.World;
        // World level 2 is set on both the map and the short info, which makes the level 1-2.
        map.currWorldLevel = NetProxy.shortInfo.WorldLevel = 2;
        map.currRoom = new MapRoom(RoomType.Normal);
        Singleton<WindowManager>.Instance.OpenWindow("MainUI");
        // The hero is made at (1, 2) in a fresh Normal room, and one frame lets it start.
        map.CreatePlayer(NetProxy.userId, GameData.myData, new Vector2(1, 2), CampType.Friend, map.currRoom.roomId);
        hero = GameData.myself;
        Host.Step();
    }

    private LevelResultView Die()
    {
        // Reducing by exactly currHp brings it to 0. The result view must open within a single
        // frame, with the camera in grayscale.
        hero.ReduceHp(hero.actorData.currHp);
        Until(() => Singleton<WindowManager>.Instance.HasWindow("LevelResultView"), 1);
        Assert.True(Singleton<CameraManager>.Instance.grayscale.enabled);
        return Singleton<UIManager>.Instance.viewDic["LevelResultView"].GetComponent<LevelResultView>();
    }

    [Fact]
    public void ReviveTakesTheLadderPriceOnTheServerAndIsRefusedWhenShort()
    {
        EnterLevel(25);
        hero.transform.position = new Vector3(3, 4, 0);
        LevelResultView view = Die();
        // Starts with 25 diamonds, and the first revive is priced at 10.
        Assert.Equal("25", view.diamondNum.text);
        Assert.Equal("10", view.revieCostNum.text);

        view.OnRevie();
        // After the revive 15 are left, the hero stands where it died at full hp, one diamond
        // revive is counted, and the view and grayscale are both gone.
        Until(() => !hero.isDead && NetProxy.gameInfo.DiamondReward == 15);
        Assert.Equal(new Vector3(3, 4, 0), hero.transform.position);
        Assert.Equal(hero.actorData.maxHp, hero.actorData.currHp);
        Assert.Equal(1u, NetProxy.shortInfo.ReviveByDiamond);
        Assert.False(Singleton<WindowManager>.Instance.HasWindow("LevelResultView"));
        Assert.False(Singleton<CameraManager>.Instance.grayscale.enabled);

        // The second revive costs 20: not enough, the view stays and the hero stays dead.
        string toast = null;
        // Keeps the text of the next toast.
        EventSystem.AddEvent(EventType.ShowMsg, e => toast = e.data as string);
        Die();
        // The second revive costs 20 while only 15 are left.
        Assert.Equal("20", view.revieCostNum.text);
        view.OnRevie();
        Until(() => toast != null);
        Assert.Equal(StringUtil.replace(LanguageManager.GetText("210050"), LanguageManager.GetText("1100001")), toast);
        Assert.True(hero.isDead);
        Assert.Equal(15u, NetProxy.gameInfo.DiamondReward);
        Assert.True(Singleton<WindowManager>.Instance.HasWindow("LevelResultView"));
    }

    [Fact]
    public void RetreatShowsTheFailSummaryAndItsCloseGoesHomeWithTheRunReset()
    {
        EnterLevel(0);
        NetProxy.shortInfo.GoldCoin = 7;
        NetProxy.shortInfo.MonsterKills.Add(new MonsterKill { ActorId = 1001, KillNum = 4 });
        NetSend.SetShortInfo(NetProxy.shortInfo);
        // Gold and a kill count are pushed to the server, and the test waits until the saved file
        // shows the gold, so the later reset can be seen.
        Until(() => SavedRun()?["goldCoin"] != null);
        Die().OnRetreat();
        Assert.False(Singleton<WindowManager>.Instance.HasWindow("LevelResultView"));
        Assert.False(Singleton<CameraManager>.Instance.grayscale.enabled);
        LevelResultDetailView summary = Singleton<UIManager>.Instance.viewDic["LevelResultDetailView"].GetComponent<LevelResultDetailView>();
        Assert.Equal(LanguageManager.GetText("210035"), summary.titleTxt.text);
        Assert.True(summary.loseObj.activeSelf && summary.killObj.activeSelf && !summary.winObj.activeSelf);
        // 1-2 comes from world 1 and world level 2.
        Assert.Equal(LanguageManager.GetText("210036") + " 1-2", summary.levelValue.text);
        Assert.Equal("4", summary.killNumValue.text);
        Assert.Equal("7", summary.gainCoinValue.text);
        // 1-2's ClearDiamond 10 times level 1, and 4 kills at 0.5.
        Assert.Equal("12", summary.rewardDiamondValue.text);
        Until(() => NetProxy.gameInfo.DiamondReward == 12);

        // Two closes right away leave the scene at Level. After three seconds a third close goes
        // home and removes the summary.
        summary.Close();
        summary.Close();
        Assert.Equal(SceneType.Level, Singleton<MapManager>.Instance.sceneType);
        Host.Wait(3);
        summary.Close();
        Assert.Equal(SceneType.Home, Singleton<MapManager>.Instance.sceneType);
        Assert.False(Singleton<WindowManager>.Instance.HasWindow("LevelResultDetailView"));

        // The server keeps the fresh run.
        Until(() => SavedRun() is JsonNode run && run["goldCoin"] == null);
        Assert.Equal(1, (int)SavedRun()["worldLevel"]);
    }

    /// <summary>The run the server stand-in last saved to its accounts file (null while it writes).</summary>
    private JsonNode SavedRun()
    {
        // Reading while the server rewrites the file can fail with IO or JSON errors; those give
        // null, so callers just poll again.
        try
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(data, "accounts.json")))["accounts"][0]["gameInfo"]["shortInfo"];
        }
        catch (Exception e) when (e is IOException || e is System.Text.Json.JsonException)
        {
            return null;
        }
    }

    [Fact]
    public void TheLastBossOpensTheVictorySummaryWhichGrantsItsRewardAndTheEssencePaysTheBossReward()
    {
        EnterLevel(0);
        MapManager map = Singleton<MapManager>.Instance;
        map.sceneType = SceneType.Boss;
        // World 4's boss stage, at the level before the hidden world's: without its keys the run ends there.
        map.currLevel = 4;
        map.currWorld = 4;
        map.currWorldLevel = 2;
        map.currWorldLevelVo = WorldLevelCFG.items["4_2"];
        // 3725 seconds shows as 01:02:05 (3600 + 120 + 5). surviveStartTime is set to now, so
        // almost nothing is added.
        NetProxy.shortInfo.SurviveTime = 3725;
        GameData.surviveStartTime = (uint)Time.time;
        // Entering here ends the run in the victory summary rather than another room.
        map.Enter(1);
        LevelResultDetailView summary = Singleton<UIManager>.Instance.viewDic["LevelResultDetailView"].GetComponent<LevelResultDetailView>();
        Assert.True(Singleton<WindowManager>.Instance.HasWindow("LevelResultDetailView"));
        Assert.Equal(LanguageManager.GetText("210032"), summary.titleTxt.text);
        Assert.True(summary.winObj.activeSelf && !summary.loseObj.activeSelf && !summary.killObj.activeSelf);
        Assert.Equal("10", summary.rewardDiamondValue.text);
        Assert.Equal("01:02:05", summary.surviveTimeValue.text);
        // The summary's 10 goes straight into DiamondReward, while the boss reward of 20 is held
        // as LevelRewardDiamond.
        Until(() => NetProxy.gameInfo.DiamondReward == 10 && NetProxy.gameInfo.LevelRewardDiamond == 20);

        // The boss stage's reward waits on the server for the essence pickup.
        GameObject spot = new GameObject("Essence");
        // An Essence given the two GameObjects it uses and placed on the hero, so the main UI's
        // action button appears.
        Essence essence = spot.AddComponent<Essence>();
        essence.jinghua = new GameObject("jinghua");
        essence.gainEffect = new GameObject("gain");
        spot.transform.position = hero.transform.position;
        Until(() => Singleton<MainUI>.Instance.actionBtn.activeSelf);
        Singleton<MainUI>.Instance.DoAction();
        // The pickup moves the held 20 over: 10 + 20 = 30, and LevelRewardDiamond drops to 0.
        Until(() => NetProxy.gameInfo.DiamondReward == 30);
        Assert.Equal(0u, NetProxy.gameInfo.LevelRewardDiamond);
    }
}
