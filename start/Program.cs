// The start: sets the settings, creates the boot scene's objects as the scene held them, and runs the frame loop in
// real time. It also stands in for the screen and the touch input, reading typed lines:
//   tap [<object>[#n]:]<Component>.<Method> [args]   a button tap: the public handler on the active component
//                                     (or a UI control's setter: tap Dropdown.set_value 3 picks an option)
//   move <x> <y> / attack <x> <y>     drag the move or attack stick (0 0 lets go); an element button: tap MainUI.SelectElement <slot 0..2>
//   wait <seconds>                    let the game run
//   screen                            the active windows and their texts, the latest toasts, the player, its room's units and the map's objects (the list is in README)
//   quit
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private static readonly List<string> toasts = new List<string>();

    public static int Main(string[] args)
    {
        // Invariant culture, both for threads created later and for this one. This makes
        // float.Parse of typed numbers and the printed values use a dot, whatever the machine's
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // Configure must come first, because Boot loads from Application.streamingAssetsPath,
        // which Configure sets.
        Configure(args);
        Boot();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so a background thread fills the queue and the frame loop never
        // waits on input. When input ends, a final "quit" is queued so the loop stops.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();
        // resumeAt is how a "wait" command holds back later lines, measured in unscaled seconds;
        // running goes false on "quit".
        float resumeAt = 0f;
        bool running = true;
        // Takes queued lines one at a time until one sets resumeAt ahead or returns false. For
        // example, "wait 2" at unscaled time 10 sets resumeAt to 12, so the lines after it stay
        // queued until Time.unscaledTime reaches 12.
        Host.InputStep = () =>
        {
            while (running && Time.unscaledTime >= resumeAt && lines.TryTake(out string line))
            {
                running = Command(line.Trim(), ref resumeAt);
            }
        };
        // Host.Run is given a stop test, which is true once "quit" was read or the game asked to
        // quit.
        Host.Run(() => !running || Application.quitRequested);
        return 0;
    }

    /// <summary>Settings from --name value arguments or GAME_NAME environment variables, defaulting to this machine.</summary>
    private static void Configure(string[] args)
    {
        // A "--name value" pair wins over the environment, and the environment wins over the
        // fallback. "server-host" maps to GAME_SERVER_HOST. A "--name" given as the last argument,
        // with no value after it, falls through to the environment.
        string Setting(string name, string fallback)
        {
            int i = Array.IndexOf(args, "--" + name);
            if (i >= 0 && i + 1 < args.Length) return args[i + 1];
            return Environment.GetEnvironmentVariable("GAME_" + name.ToUpperInvariant().Replace('-', '_')) ?? fallback;
        }
        // A relative path is resolved against the current directory.
        string data = Path.GetFullPath(Setting("data", "data"));
        Define.ServerHost = Setting("server-host", "127.0.0.1");
        // A value that is not a number, or lies outside 0..65535, makes ushort.Parse throw.
        // Nothing here catches it, so the program ends before Boot.
        Define.ServerPort = ushort.Parse(Setting("server-port", "9000"));
        Define.VersionUrl = Setting("version-url", "http://127.0.0.1:9080/version.txt");
        Application.streamingAssetsPath = data;
        // By default this is a "game" folder under the user's local application data.
        Application.persistentDataPath = Path.GetFullPath(Setting("persistent", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game")));
        // The fallback is the current OpenId, so without a setting it keeps the value it already
        // had.
        Msdk.WGPlatform.OpenId = Setting("open-id", Msdk.WGPlatform.OpenId);
        Msdk.WGPlatform.NoticeFile = Path.Combine(data, "notices.json");
        // CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
    }

    /// <summary>The boot scene: its objects come from the prefab data/prefabs/Boot.json; StartUp's Awake starts the game.</summary>
    private static void Boot()
    {
        // Subscribing before the boot objects exist catches toasts raised while the game starts.
        // Appending "" turns a null payload into an empty string.
        EventSystem.AddEvent(EventType.ShowMsg, e => toasts.Add(e.data + ""));
        GameObject boot = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "prefabs")).LoadAsset<GameObject>("Boot");
        // The instance is named "Boot", so ObjectPath and any lookup by name see that name rather
        // than the one Instantiate gives a copy.
        UnityEngine.Object.Instantiate(boot).name = "Boot";
    }

    private static bool Command(string line, ref float resumeAt)
    {
        // Empty entries are dropped, so extra spaces between words do no harm.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line is ignored and keeps the loop running.
        if (words.Length == 0) return true;
        // A bad command throws here and is reported without stopping the game. For example, "wait"
        // with no number fails on words[1], and "move 1 x" fails in float.Parse.
        try
        {
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    // Unscaled time, so a wait still ends while the game is paused.
                    resumeAt = Time.unscaledTime + float.Parse(words[1]);
                    break;
                case "tap":
                    Tap(words[1], words.Skip(2).ToArray());
                    break;
                case "move":
                case "attack":
                    Stick(words[0] == "move", new Vector2(float.Parse(words[1]), float.Parse(words[2])));
                    break;
                case "screen":
                    Screen();
                    break;
                default:
                    Console.WriteLine("? tap <Component>.<Method> [args] | move <x> <y> | attack <x> <y> | wait <seconds> | screen | quit");
                    break;
            }
        }
        catch (Exception e)
        {
            // Handlers called through reflection arrive wrapped in TargetInvocationException, so
            // the inner exception's message is the one shown.
            Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
        return true;
    }

    private static void Tap(string target, string[] args)
    {
        // <Component>.<Method>, or <object name>[#n]:<Component>.<Method> for one of several copies (a list's items;
        // #n: the n-th of the copies of that name, as a list's clones share one).
        string[] parts = target.Split('.');
        // Trace of "Cell#2:ItemView.Select": parts is [Cell#2:ItemView, Select], named is [Cell#2,
        // ItemView] and nth is [Cell, 2]. The query takes active ItemView components on objects
        // named Cell, skips one and returns the second. Without a colon, no name filter applies
        // and the first match is used. A "#n" with no "object:" part becomes part of the type name
        // and matches nothing.
        string[] named = parts[0].Split(':');
        string[] nth = named[0].Split('#');
        // FindObjectsOfTypeAll also returns inactive objects, hence the isActiveAndEnabled test.
        // The n-th copy is counted in the order that call returns them.
        Behaviour component = Resources.FindObjectsOfTypeAll<Behaviour>()
            .Where(m => m.GetType().Name == named[named.Length - 1] && m.isActiveAndEnabled && (named.Length == 1 || m.name == nth[0]))
            .Skip(nth.Length > 1 ? int.Parse(nth[1]) - 1 : 0).FirstOrDefault();
        if (component == null)
        {
            Console.WriteLine("! no active " + parts[0]);
            return;
        }
        // Only public methods are searched. They are matched by name and argument count alone,
        // taking the first such overload, and First throws if none fits. Property setters are
        // found too, as set_value shows.
        MethodInfo method = component.GetType().GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        // Each typed word is converted to the parameter's type, for example "3" to int 3. A type
        // Convert.ChangeType cannot reach from a string, such as an enum, throws
        // InvalidCastException, which Command reports.
        object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(component, values);
        // Printed only when the call returned without throwing.
        Console.WriteLine("tapped " + target);
    }

    private static void Stick(bool move, Vector2 drag)
    {
        // No player yet, or a player with no PlayerInput, both end in the message below.
        PlayerInput input = GameData.myself == null ? null : GameData.myself.GetComponent<PlayerInput>();
        if (input == null)
        {
            Console.WriteLine("! no player to steer");
            return;
        }
        // The drag is passed on unchanged; which stick it goes to depends only on the command
        // word.
        if (move) input.MoveJoystick(drag);
        else input.AttackJoystick(drag);
    }

    private static void Screen()
    {
        // Only windows whose object is still alive and active in the hierarchy are listed.
        foreach (KeyValuePair<string, GameObject> window in Singleton<UIManager>.Instance.viewDic.Where(w => w.Value != null && w.Value.activeInHierarchy))
        {
            Console.WriteLine("window " + window.Key);
        }
        // Texts on inactive objects and empty texts are skipped.
        foreach (Text text in Resources.FindObjectsOfTypeAll<Text>().Where(t => t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text)))
        {
            Console.WriteLine("text " + ObjectPath(text.transform) + ": " + text.text);
        }
        // The images showing a sprite (the HUD's icons: elements, the carried item, the combo list, the element tip); a faded one is half transparent.
        foreach (Image image in Resources.FindObjectsOfTypeAll<Image>().Where(i => i.isActiveAndEnabled && i.sprite != null))
        {
            // Any alpha below 1 counts as faded.
            Console.WriteLine("image " + ObjectPath(image.transform) + ": " + image.sprite.name + (image.color.a < 1 ? " faded" : ""));
        }
        // Only the newest five toasts are shown. With 8 collected, Skip(3) leaves the last five;
        // with 3, Skip(0) shows them all.
        foreach (string toast in toasts.Skip(Math.Max(0, toasts.Count - 5))) Console.WriteLine("toast " + toast);
        // The run's level, world and WorldLevel stage, its worlds, the world keys held and used; the key shrine's shown keys.
        MapManager map = Singleton<MapManager>.Instance;
        // Printed only once both run infos exist. The stage joins world and world level, so world
        // 2 at level 3 prints "2_3".
        if (NetProxy.gameInfo != null && NetProxy.shortInfo != null) Console.WriteLine("run level " + map.currLevel + " world " + map.currWorld + " stage " + map.currWorld + "_" + map.currWorldLevel + " " + map.sceneType
            + " worlds " + string.Join(",", NetProxy.shortInfo.Worlds) + " keys " + string.Join(",", NetProxy.gameInfo.WorldKeys) + " used " + string.Join(",", NetProxy.gameInfo.UsedWorldKeys));
        // A shrine lists the names of its key objects that are active, and adds "keyhole" while
        // its key hole is shown.
        foreach (WorldKey shrine in UnityEngine.Object.FindObjectsOfType<WorldKey>()) Console.WriteLine("shrine keys " + string.Join(",", shrine.keys.Where(k => k.activeSelf).Select(k => k.name)) + (shrine.keyHole.activeSelf ? " keyhole" : ""));
        Player player = GameData.myself;
        // Everything below describes the player's surroundings, so it is skipped while there is no
        // player.
        if (player != null)
        {
            // A missing room or skill prints as empty, through the null-conditional reads.
            Console.WriteLine("player " + player.name + " hp " + player.actorData.currHp + "/" + player.actorData.maxHp
                + " energy " + player.actorData.currSpValue + "/" + player.actorData.maxSpValue + " at " + player.transform.position + " room " + player.mapRoom?.roomId
                + " elements " + string.Join(",", player.actorData.elements) + " selected " + string.Join(",", GameData.elements) + " skill " + player.currSkillData?.skillVo.ResName + " buffs " + string.Join(",", player.buffList.Keys) + " item " + NetProxy.shortInfo.ItemId + " speed " + player.speed);
            if (player.playerGhost != null) Console.WriteLine("ghost at " + player.playerGhost.transform.position + " souls " + player.playerGhost.monsterSoulNum);
            // With no room, an empty sequence is used and no units are listed.
            foreach (Actor unit in player.mapRoom?.allUnits.Where(u => u != player) ?? Enumerable.Empty<Actor>())
            {
                Console.WriteLine("unit " + unit.name + " " + unit.campType + " hp " + unit.actorData.currHp + "/" + unit.actorData.maxHp + " at " + unit.transform.position + (unit.isDead ? " dead" : "") + (unit.isImmune ? " immune" : "")
                    + " " + unit.animationManager?.currName + (unit.isVisible ? "" : " hidden") + (unit.isAnger ? " anger" : ""));
            }
            foreach (Door door in UnityEngine.Object.FindObjectsOfType<Door>()) Console.WriteLine("door at " + door.transform.position);
            // "entered" marks the hole that SceneBase.actionItem currently points to.
            foreach (HoleIn hole in UnityEngine.Object.FindObjectsOfType<HoleIn>()) Console.WriteLine("hole at " + hole.transform.position + (SceneBase.actionItem == hole ? " entered" : ""));
            // An exit counts as open while its trigger collider is enabled.
            foreach (NextDoor exit in UnityEngine.Object.FindObjectsOfType<NextDoor>()) Console.WriteLine("exit " + exit.levelType + " at " + exit.transform.position + (exit.trigger.enabled ? " open" : ""));
            // A lock prints "down" when its Collider2D has been disabled.
            foreach (DoorLock doorLock in UnityEngine.Object.FindObjectsOfType<DoorLock>()) Console.WriteLine("lock at " + doorLock.transform.position + (doorLock.GetComponent<Collider2D>().enabled ? "" : " down"));
            foreach (DropItem drop in UnityEngine.Object.FindObjectsOfType<DropItem>())
            {
                // A drop with an item prints the item id and count. Otherwise it is a chest, named
                // by its drop entry's id.
                Console.WriteLine("drop " + (drop.itemVo != null ? "item " + drop.itemVo.Id + " x" + drop.dropNum : "chest " + drop.dropVo.Id) + " at " + drop.transform.position + (drop.GetComponentInChildren<HeadTreasureIcon>() != null ? " treasure icon" : ""));
            }
            foreach (GhostSoul soul in UnityEngine.Object.FindObjectsOfType<GhostSoul>()) Console.WriteLine("soul at " + soul.transform.position);
            // The map objects within a unit of the player, and the frozen water cells, mud, ponds and bombs.
            foreach (MapResourceItem item in UnityEngine.Object.FindObjectsOfType<MapResourceItem>().Where(i => i.isPrefab && Vector2.Distance(i.transform.position, player.transform.position) < 1f))
            {
                BurnItem burn = item.GetComponent<BurnItem>();
                BlackMarket market = item.GetComponent<BlackMarket>();
                // The status of the first trap component found (fall, float ice, then lurker) is
                // added. Insert puts a space before it and TrimEnd removes that space when there
                // is no trap: "" becomes " " and then "", while "Open" becomes " Open".
                Console.WriteLine("object " + item.name + " at " + MapManager.GetGrid(item.transform.position) + (burn != null && burn.isFire ? " burning" : "") + (market != null ? " stock " + string.Join(",", market.blackMarketList.Where(i => i != null).Select(i => i.itemVo.Id)) : "")
                    + (item.GetComponent<FallTrap>()?.currStatus.ToString() ?? item.GetComponent<FloatIceTrap>()?.currStatus.ToString() ?? item.GetComponent<LurkerTrap>()?.currStatus.ToString() ?? "").Insert(0, " ").TrimEnd()
                    + string.Concat(item.GetComponentsInChildren<ImageAnimation>().Select(a => " animation " + a.GetComponent<Image>().sprite?.name))
                    + string.Concat(item.GetComponentsInChildren<MatchSprite>().Select(m => " sprite " + m.render.sprite.name + " at " + m.render.transform.position)));
            }
            foreach (HeadGuide guide in UnityEngine.Object.FindObjectsOfType<HeadGuide>().Where(g => g.guide.activeInHierarchy)) Console.WriteLine("guide arrow to " + guide.target.position + " at " + guide.transform.localPosition);
            foreach (Vector2 cell in MapWaterFrezon.frezonPos.Keys) Console.WriteLine("ice at " + cell);
            foreach (Vector2 cell in MapMud.mudPos.Keys) Console.WriteLine("mud at " + cell);
            // The key packs the cell as x * 1000 + y, so 12034 prints (12, 34), using integer
            // division and remainder.
            foreach (KeyValuePair<int, PondTerrain> pond in PondTerrain.pondSubList) Console.WriteLine("pond " + pond.Value.itemType + " at (" + pond.Key / 1000 + ", " + pond.Key % 1000 + ")");
            foreach (CrossBomb bomb in Skill_Bomb.allBombList) Console.WriteLine("bomb at " + MapManager.GetGrid(bomb.transform.position));
            // The rooms of the level: where each lies on the grid and where its doors are.
            foreach (MapRoom room in MapRoom.roomDic.Values.Where(r => r.worldMapResVo != null))
            {
                // The cell range is inclusive. offsetX 10 with mapSizeX 15 covers cells 10 to 24.
                Console.WriteLine("room " + room.roomId + " " + room.type + " " + room.worldMapResVo.ResName + " cells (" + room.offsetX + ", " + room.offsetY + ") to ("
                    + (room.offsetX + room.mapSizeX - 1) + ", " + (room.offsetY + room.mapSizeY - 1) + ") doors " + string.Join(" ", room.mapRoomDoor.Select(d => d.pos)) + (room.worldBossId > 0 ? " world boss " + room.worldBossId : ""));
            }
        }
    }

    private static string ObjectPath(Transform t)
    {
        // Builds the full path from the root down, for example "Canvas/MainUI/Title".
        return t.parent == null ? t.name : ObjectPath(t.parent) + "/" + t.name;
    }
}
