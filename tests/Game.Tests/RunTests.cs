/*
 * Plays whole dungeon runs in the launched game against an in-process GameServer. The constructor
 * copies the repository's config and prefabs into the test folder and writes a prefab only where
 * none was copied. It also writes version.txt, starts the server, launches the game, presses the
 * login button once it shows and waits for the home scene. Each test starts with EnterRun on a
 * fixed seed, so the generated rooms and doors repeat. Reached, Walk and ClearLevel then move the
 * hero through doors by setting positions and stepping frames, reading door data through
 * reflection.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// A dungeon run from the hole: logged in against the server stand-in, the player enters the run as MainUI's EnterMap
/// routing does, on a fixed map seed.
/// </summary>
public class RunTests : Online
{
    /// <summary>
    /// Taken once login has finished; every test reads the current room, scene and world level
    /// through it.
    /// </summary>
    private readonly MapManager map;

    public RunTests() : base("run")
    {
        string data = Path.Combine(folder, "data");
        // The game reads its data from the test folder, so nothing written during a run touches
        // the repository's files.
        Copy(Path.Combine(repo, "data", "config"), Path.Combine(data, "config"));
        Copy(Path.Combine(repo, "data", "prefabs"), Path.Combine(data, "prefabs"));
        // The hero and the head bars come with other jobs; plain ones stand in while they are not in the data.
        Missing(data, "prefabs/avatar/Hero_1.json", "{ \"layer\": \"Player\", \"components\": [ { \"type\": \"Player\", \"circleCollider2D\": \"/\" }, { \"type\": \"AnimationManager\" }, { \"type\": \"Animator\" }, { \"type\": \"Rigidbody2D\", \"bodyType\": \"Kinematic\" }, { \"type\": \"CircleCollider2D\", \"radius\": 0.05 } ], \"children\": [ { \"name\": \"HeadPos\" }, { \"name\": \"SkillPos\" } ] }");
        // Missing writes its text only when the copied data has no such file, so repository
        // prefabs always win.
        Missing(data, "prefabs/gui/PlayerHeadBar.json", "{ \"components\": [ { \"type\": \"PlayerHeadBar\", \"hpBar\": \"/\" }, { \"type\": \"HpBar\" } ] }");
        Missing(data, "prefabs/gui/ActorHeadBar.json", "{ \"components\": [ { \"type\": \"HeadBar\", \"hpBar\": \"/\" }, { \"type\": \"HpBar\" } ] }");
        Missing(data, "prefabs/gui/HeadSkill.json", "{ \"components\": [ { \"type\": \"HeadSkill\" } ] }");
        Directory.CreateDirectory(Path.Combine(folder, "server"));
        // The android version here is the same 14 that the start-up test shows needs no update, so
        // the launch goes straight on to the login buttons.
        File.WriteAllText(Path.Combine(folder, "server", "version.txt"), "{\"is_force\": \"0\", \"android_version\": \"14\", \"apk_url\": \"http://{host}/update.apk\", \"android_res_version\": \"0\", \"android_res_url\": \"http://{host}/res.zip\"}");
        game = Serve(new server::GameServer());
        Launch(data, Path.Combine(folder, "server"));
        // LoginWX is called only after the platform buttons are active, once loading has finished.
        Until(() => Loading.Instance.platform.activeSelf);
        Loading.Instance.LoginWX();
        map = MapManager.Instance;
        // Login counts as done when the server has given a user id and the home scene has a
        // current room.
        Until(() => NetProxy.userId != 0 && map.sceneType == SceneType.Home && map.currRoom != null);
    }

    private static void Copy(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            // Keeps each file's subfolder path under the target.
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }

    private static void Missing(string data, string file, string text)
    {
        if (!File.Exists(Path.Combine(data, file))) File.WriteAllText(Path.Combine(data, file), text);
    }

    /// <summary>Into the run from the hole, on a fixed map seed, until the level's windows are open.</summary>
    private void EnterRun(int seed)
    {
        // The seed is set before Enter so the map generated for the level is the same on every
        // run.
        MathUtil.SetSeed(seed);
        map.Enter((uint)LevelType.Battle);
        // The hero object must exist as well, because the helpers move GameData.myself straight
        // away.
        Until(() => map.sceneType == SceneType.Level && WindowManager.Instance.HasWindow("MainUI") && GameData.myself != null);
    }

    private static MapRoom Room(RoomType type)
    {
        // Single throws unless exactly one room has the type, so callers also check that each type
        // is unique.
        return MapRoom.roomDic.Values.Single(r => r.type == type);
    }

    /// <summary>The rooms a door leads to from the birth room, door by door, each with the door it was first reached through
    /// (none for the birth room).</summary>
    private static Dictionary<MapRoom, Door> Reached()
    {
        List<Door> doors = UnityEngine.Object.FindObjectsOfType<Door>().ToList();
        Dictionary<MapRoom, Door> via = new Dictionary<MapRoom, Door> { { Room(RoomType.Birth), null } };
        // Passes repeat until one adds no room; n starts at 0 against a count of 1, so at least
        // one pass runs.
        for (int n = 0; n != via.Count;)
        {
            n = via.Count;
            // A door counts only when exactly one side is known. Where is evaluated lazily, so
            // rooms added earlier in the same pass already count, and a reached room keeps its
            // first door because both its sides are known afterwards.
            foreach (Door door in doors.Where(o => via.ContainsKey(Data(o).room1) != via.ContainsKey(Data(o).room2)))
            {
                // Birth B with doors B-A then A-C reaches A through B-A and, in the same pass, C
                // through A-C.
                via[via.ContainsKey(Data(door).room1) ? Data(door).room2 : Data(door).room1] = door;
            }
        }
        return via;
    }

    private static MapRoomDoor Data(Door door)
    {
        // Door keeps its MapRoomDoor in a non-public field named roomDoor, read here by
        // reflection.
        return (MapRoomDoor)typeof(Door).GetField("roomDoor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(door);
    }

    /// <summary>Across the door into the room on its other side, as a walk does: onto the opening, then a cell and a half on.</summary>
    private static void Walk(Door door, MapRoom to)
    {
        MapRoomDoor d = Data(door);
        // direct 1 to 4 maps to up, down, left and right; any other value is treated as right.
        Vector2 step = d.direct == 1 ? Vector2.up : d.direct == 2 ? Vector2.down : d.direct == 3 ? Vector2.left : Vector2.right;
        GameData.myself.transform.position = MapManager.GetPos(d.pos);
        Host.Step();
        // Going to room2 moves along direct and going to room1 moves against it, each a cell and a
        // half past the opening, converted to world units by GetPos.
        GameData.myself.transform.position = MapManager.GetPos(d.pos + step * (to == d.room2 ? 1.5f : -1.5f));
        Host.Step();
        Assert.Same(to, GameData.myself.mapRoom);
    }

    /// <summary>
    /// Into every room but the hidden one, door by door from the rooms already seen, killing every wave; with spare,
    /// one monster of the first normal room is left alive and returned.
    /// </summary>
    private Actor ClearLevel(bool spare = false)
    {
        Actor spared = null;
        List<Door> doors = UnityEngine.Object.FindObjectsOfType<Door>().ToList();
        // The list also serves as a breadth-first queue: rooms are appended as they are found, and
        // the loop runs until it catches up.
        List<MapRoom> seen = new List<MapRoom> { map.currRoom };
        for (int i = 0; i < seen.Count; i++)
        {
            MapRoom room = seen[i];
            if (i > 0)
            {
                // The room was added as a neighbour of a room already seen, so this door exists;
                // it may differ from the door the room was found through.
                Door door = doors.First(o => Data(o).room1 == room && seen.Contains(Data(o).room2) || Data(o).room2 == room && seen.Contains(Data(o).room1));
                Walk(door, room);
            }
            // Wave 0 always runs, because monsters only appear after entry; later waves run while
            // enemies remain, up to five.
            for (int wave = 0; wave < 5 && (room.enemys.Count > 0 || wave == 0); wave++)
            {
                // Gives the room time to spawn its wave after entry.
                Host.Wait(1.2f);
                if (spare && spared == null && room.type == RoomType.Normal && room.enemys.Count > 0)
                {
                    spared = room.enemys[0];
                }
                // Copied to a list first, because kills change room.enemys while it is being
                // walked.
                foreach (Actor enemy in room.enemys.Where(o => o != spared).ToList())
                {
                    enemy.ReduceHp(100000u);
                }
                // Stops once only the spared monster is left, so no time goes on waves that would
                // never end.
                if (spared != null && room.enemys.Count == 1 && room.enemys[0] == spared)
                {
                    break;
                }
            }
            // Hidden rooms are never entered. A candidate is kept only if a door joins it to this
            // room directly, and the list is taken before seen grows.
            foreach (MapRoom next in doors.Select(Data).SelectMany(d => new[] { d.room1, d.room2 }).Where(r => r != room && r.type != RoomType.Hide && !seen.Contains(r)).ToList())
            {
                if (doors.Any(o => Data(o).room1 == room && Data(o).room2 == next || Data(o).room2 == room && Data(o).room1 == next))
                {
                    seen.Add(next);
                }
            }
        }
        // A final frame lets the last deaths take effect before returning.
        Host.Step();
        return spared;
    }

    [Fact]
    public void TheLevelJoinsItsBirthExitAndHiddenRoomsByDoors()
    {
        EnterRun(33);

        Assert.Equal(1u, map.currWorldLevel);
        Assert.Same(Room(RoomType.Birth), map.currRoom);
        Assert.Same(map.currRoom, GameData.myself.mapRoom);
        Dictionary<MapRoom, Door> reached = Reached();
        Assert.Contains(Room(RoomType.Door), reached.Keys);
        Assert.Contains(Room(RoomType.Hide), reached.Keys);
        // Reaching as many rooms as roomDic holds means every room, hidden one included, connects
        // to the birth room.
        Assert.Equal(MapRoom.roomDic.Count, reached.Count);
        Assert.Same(Room(RoomType.Door), NextDoor.mainDoor.mapRoom);
    }

    [Fact]
    public void ARoomSpawnsItsMonstersOnTheFirstEntryOnly()
    {
        EnterRun(33);
        MapRoom birth = map.currRoom;
        Door door = UnityEngine.Object.FindObjectsOfType<Door>().First(o => Data(o).room1 == birth && Data(o).room2.type == RoomType.Normal || Data(o).room2 == birth && Data(o).room1.type == RoomType.Normal);
        MapRoom normal = Data(door).room1 == birth ? Data(door).room2 : Data(door).room1;
        // Monsters do not exist before the first entry.
        Assert.Empty(normal.enemys);

        Walk(door, normal);
        // The expected count is the number of comma-separated monster ids in the room's
        // MonsterGroupCFG row.
        int count = MonsterGroupCFG.items[normal.normalMonsterGroup.ToString()].Monsters.Split(',').Length;
        Assert.Equal(count, normal.enemys.Count);
        Assert.Same(normal, map.currRoom);
        Assert.All(normal.enemys, o => Assert.Same(normal, o.mapRoom));

        Walk(door, birth);
        Walk(door, normal);
        Assert.Equal(count, normal.enemys.Count);
        // Counting Monster objects in the whole scene shows the second entry created none, not
        // just that the list kept its length.
        Assert.Equal(count, UnityEngine.Object.FindObjectsOfType<Monster>().Length);
    }

    [Fact]
    public void TheKillAllExitOpensAtTheLastDeathAndLeadsToTheNextWorldLevelSavedOnTheServer()
    {
        EnterRun(33);
        NextDoor exit = NextDoor.mainDoor;
        Assert.Equal(1u, exit.doorCondition.Type);
        Actor last = ClearLevel(true);
        // With one monster spared, the exit's trigger is still off after every other wave is
        // cleared.
        Assert.False(exit.trigger.enabled);
        last.ReduceHp(100000u);
        Host.Step();
        Assert.True(exit.trigger.enabled);
        Assert.False(exit.door.activeSelf);

        // Standing on the exit is what takes the hero on to world level 2.
        GameData.myself.transform.position = exit.transform.position;
        Until(() => map.currWorldLevel == 2 && WindowManager.Instance.HasWindow("MainUI") && GameData.myself.mapRoom.type == RoomType.Birth);
        Assert.Equal(SceneType.Level, map.sceneType);
        Assert.Equal(2u, NetProxy.shortInfo.WorldLevel);
        Assert.Equal(new uint[] { 1 }, NetProxy.shortInfo.LevelType);
        Host.Wait(0.5f);
        // The server is stopped and cleared after a short wait, and then its accounts.json is read
        // to check what it saved.
        game.Stop();
        game = null;
        JsonNode saved = JsonNode.Parse(File.ReadAllText(Path.Combine(folder, "accounts.json")))["accounts"][0]["gameInfo"]["shortInfo"];
        Assert.Equal(2, (int)saved["worldLevel"]);
    }

    [Fact]
    public void TheLastWorldLevelLeadsToTheBossStageWhoseEndDropsTheWorldsKeyAndLeadsToTheNextWorld()
    {
        EnterRun(33);
        // Jumps straight to world level 2 of the level, as the wait that follows confirms.
        map.EnterScene(1, 1, 2, (uint)LevelType.Battle);
        Until(() => map.currWorldLevel == 2 && WindowManager.Instance.HasWindow("MainUI"));
        // ClearLevel returns null when no normal room had monsters, hence the null-conditional
        // call.
        ClearLevel(true)?.ReduceHp(100000u);
        Host.Step();
        NextDoor exit = NextDoor.mainDoor;
        Assert.Equal(LevelType.Boss, exit.levelType);
        Assert.True(exit.trigger.enabled);

        GameData.myself.transform.position = exit.transform.position;
        Until(() => map.sceneType == SceneType.Boss && GameData.myself != null && map.currRoom.boss.Count == 1);
        Assert.Equal(3u, map.currWorldLevel);
        Assert.Equal(3u, NetProxy.shortInfo.WorldLevel);
        Actor boss = map.currRoom.boss[0];
        // No HoleIn exists while the boss lives.
        Assert.Null(UnityEngine.Object.FindObjectsOfType<HoleIn>().FirstOrDefault());

        // The boss takes two killing hits seven seconds apart before a HoleIn appears.
        boss.ReduceHp(100000u);
        Host.Wait(7f);
        boss.ReduceHp(100000u);
        HoleIn hole = UnityEngine.Object.FindObjectsOfType<HoleIn>().FirstOrDefault();
        Assert.NotNull(hole);
        Until(() => WindowManager.Instance.HasWindow("WorldKeyView"));
        Assert.Equal(new uint[] { 50001 }, NetProxy.gameInfo.WorldKeys);
        // Entering from the hole now lands in level 2, world 2, world level 1.
        map.Enter((uint)LevelType.Battle);
        Until(() => map.sceneType == SceneType.Level && GameData.myself != null);
        Assert.Equal((2u, 2u, 1u), (NetProxy.shortInfo.Level, NetProxy.shortInfo.World, NetProxy.shortInfo.WorldLevel));
    }

    [Fact]
    public void AtTheWorldBossRateABossOfTheWorldsPoolWaitsInANormalRoomAndItsBannerShowsOnEntry()
    {
        // Set before EnterRun so map generation sees the rate.
        NetProxy.shortInfo.WorldBossAppearRate = 10000;
        EnterRun(33);
        Assert.True(map.isAppearBoss);
        MapRoom room = MapRoom.roomDic.Values.Single(r => r.worldBossId > 0);
        Assert.Equal(RoomType.Normal, room.type);
        uint boss = room.worldBossId;
        // The boss id must be one of the monster ids in the MonsterGroupCFG rows of world 1's
        // WorldBossCFG entries.
        Assert.Contains(boss.ToString(), WorldBossCFG.items.Where(o => o.WorldId == 1).SelectMany(o => MonsterGroupCFG.items[o.Id.ToString()].Monsters.Split(',')));

        // Door by door from the birth room, the way the rooms were first reached.
        Dictionary<MapRoom, Door> via = Reached();
        List<MapRoom> path = new List<MapRoom> { room };
        while (via[path[0]] != null) path.Insert(0, Data(via[path[0]]).room1 == path[0] ? Data(via[path[0]]).room2 : Data(via[path[0]]).room1);
        // The birth room is skipped because the hero already stands in it.
        foreach (MapRoom next in path.Skip(1)) Walk(via[next], next);

        GameObject banner = UIManager.Instance.viewDic["World1BossAppear"];
        Assert.True(banner.activeInHierarchy);
        // While the banner shows, the hero is forbidden, and after three seconds both are cleared.
        Assert.True(GameData.myself.isForbid);
        Assert.Contains(room.enemys, o => o.actorData.cfgVo.Id == boss);
        Host.Wait(3f);
        Assert.False(banner.activeSelf);
        Assert.False(GameData.myself.isForbid);
    }
}
