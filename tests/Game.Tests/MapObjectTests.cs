/*
 * Drives the map's traps, burnables, shops, items and rooms frame by frame on real data, then
 * checks what each leaves behind. The constructor copies data/config and data/prefabs from the
 * repository into the inherited data folder and loads every CfgFiles table from its .bytes asset.
 * It then rebuilds the static game state and makes a Normal MapRoom built with 100, 100 the
 * current room. Tests lay out the grid with Tile, put prefabs down with Place and actors with
 * Unit, all in that room. They advance time with Run and assert on shared statics such as
 * NetProxy.shortInfo, BurnItem.burningPos and PondTerrain.pondSubList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The map objects from their prefabs in data/ with the real tables, on a room whose grid each test lays out; MainUI
/// is the plainest stand-in file.
/// </summary>
public class MapObjectTests : DataFrames
{
    /// <summary>
    /// Every Place and Unit puts things into this room. The constructor also makes it MapManager's
    /// current room, unless a test swaps in another.
    /// </summary>
    private readonly MapRoom room;

    public MapObjectTests()
    {
        // Walks up from the test binaries' folder one directory at a time until it reaches the one
        // holding Game.sln, which is taken as the repository root.
        string repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "Game.sln"))) repo = Path.GetDirectoryName(repo);
        // Every file under data/config and data/prefabs, at any depth, is copied into the test's
        // data folder with its path relative to data/ kept. For example, data/prefabs/a/b.json
        // lands at prefabs/a/b.json there.
        foreach (string file in new[] { "config", "prefabs" }.SelectMany(folder => Directory.GetFiles(Path.Combine(repo, "data", folder), "*", SearchOption.AllDirectories)))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(Path.Combine(repo, "data"), file));
            // File.Copy throws on a missing target directory, so each subfolder is created first.
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // Gives prefabs/gui/MainUI.json a single MainUI component. It is written after the copy
        // loop, so it comes last into that path.
        Write("prefabs/gui/MainUI.json", "{ \"components\": [ { \"type\": \"MainUI\" } ] }");
        // The callback receives the loaded bundle. CfgFiles.Init fills CfgFiles.files, and each
        // table reads its rows from the asset named after its key plus .bytes. The Frames base has
        // already emptied every table's items, so afterwards they hold only these rows.
        Singleton<ResourceManager>.Instance.LoadConfig(ab =>
        {
            CfgFiles.Init();
            foreach (KeyValuePair<string, BaseCFG> table in CfgFiles.files)
            {
                table.Value.Read(new BinaryReader(new MemoryStream(ab.LoadAsset<TextAsset>(table.Key + ".bytes").bytes)));
            }
        });
        // A fixed seed makes the random rolls repeat the same way on every run.
        MathUtil.SetSeed(1);
        // Static game state is rebuilt for each test: no registered rooms, fresh game and short
        // info, an empty mail list, not connected, and ActorData(1) as GameData.myData.
        MapRoom.roomDic.Clear();
        NetProxy.gameInfo = new GameInfo();
        NetProxy.shortInfo = new ShortInfo();
        NetProxy.mailList = new List<MailTitle>();
        NetProxy.isConnected = false;
        GameData.myData = new ActorData(1);
        // The room becomes MapManager's current room, in world 1, before any test places anything.
        room = new MapRoom(RoomType.Normal, 100, 100);
        Singleton<MapManager>.Instance.currRoom = room;
        Singleton<MapManager>.Instance.currWorld = 1;
    }

    [Fact]
    public void AFallTrapCarriesWalkersUntilItBreaksThenDropsThemButNotFliers()
    {
        Vector2 cell = new Vector2(101, 101);
        // A Hole tile lies under a FallTrap, with two monsters of id 1001 on the same cell.
        Tile(cell, "Hole");
        Place("FallTrap", cell);
        Monster walker = Unit<Monster>(1001, cell);
        Monster flier = Unit<Monster>(1001, cell);
        Host.Step();
        // This is set after one frame has run. From then on the flag is the only difference
        // between the two monsters.
        flier.isFly = true;

        // After 90 frames the walker is still alive on the trap. By 240 frames (4 s) it has died
        // and is listed in room.allDeadUnits, while the flier lives.
        Run(1.5f);
        Assert.False(walker.isDead);
        Run(2.5f);
        Assert.True(walker.isDead);
        Assert.Contains(walker, room.allDeadUnits);
        Assert.False(flier.isDead);
    }

    [Fact]
    public void FloatingIceCracksASecondAfterTheWalkerOnItStandsOnItWholeAgain()
    {
        Vector2 cell = new Vector2(101, 101);
        FloatIceTrap ice = Place("FloatIceTrap", cell).GetComponent<FloatIceTrap>();
        Unit<Monster>(1001, cell);
        // Timeline from the monster's arrival: WillBreak by 2.5 s, whole again (CanStand) by 6.5
        // s, and LittleBreak by 7.5 s.
        Run(2.5f);
        Assert.Equal(FloatIceTrapStatus.WillBreak, ice.currStatus);
        Run(4f);
        Assert.Equal(FloatIceTrapStatus.CanStand, ice.currStatus);
        Run(1f);
        Assert.Equal(FloatIceTrapStatus.LittleBreak, ice.currStatus);
    }

    [Fact]
    public void FireSpreadsToTheBurnableNextDoorAndWaterPutsItOut()
    {
        Vector2 cell = new Vector2(101, 101);
        // Wood sits on the cell and a crate one cell to its right, at (102,101).
        // BurnItem.burningPos is keyed by cells like these.
        WoodenItem wood = Place("WoodenItem", cell).GetComponent<WoodenItem>();
        BurnItem crate = Place("BurnItem", cell + Vector2.right).GetComponent<BurnItem>();
        Host.Step();

        // EnvirProcess takes a world position and the element as its DisplayType number in string
        // form.
        SceneManager.EnvirProcess(MapManager.GetPos(cell), ((int)DisplayType.Fire).ToString());
        // Fire catches the wood at once but reaches the neighbouring crate only within the next
        // 120 frames.
        Assert.True(wood.isFire);
        Assert.False(crate.isFire);
        Run(2f);
        Assert.True(crate.isFire);

        // Water on the crate both clears isFire and removes its cell from burningPos.
        SceneManager.EnvirProcess(MapManager.GetPos(cell + Vector2.right), ((int)DisplayType.Water).ToString());
        Assert.False(crate.isFire);
        Assert.False(BurnItem.burningPos.ContainsKey(cell + Vector2.right));
        Run(2f);
        // Unity's == null is true for a destroyed object. So within 2 s the wood has burnt away,
        // while the doused crate remains.
        Assert.True(wood == null);
        Assert.False(crate == null);
    }

    [Fact]
    public void ABurningCactusShowsOneFlameThatGoesOutWithTheStageItBurnsThrough()
    {
        Vector2 cell = new Vector2(101, 101);
        CactiItem cactus = Place("CactiItem", cell).GetComponent<CactiItem>();
        Host.Step();
        // The child count is taken before burning, because the flame shows as one extra child.
        int bare = cactus.transform.childCount;
        SceneManager.EnvirProcess(MapManager.GetPos(cell), ((int)DisplayType.Fire).ToString());
        // A second fire on the same cell must not add a second flame.
        SceneManager.EnvirProcess(MapManager.GetPos(cell), ((int)DisplayType.Fire).ToString());
        Host.Step();
        Assert.Equal(bare + 1, cactus.transform.childCount);
        // After 72 frames the littleDamage stage is shown and the flame child is gone.
        Run(1.2f);
        Assert.True(cactus.littleDamage.activeSelf);
        Assert.Equal(bare, cactus.transform.childCount);
    }

    [Fact]
    public void GroundFireDriesASecondAfterFireAndWaterThenWetsItForGood()
    {
        Vector2 cell = new Vector2(101, 101);
        Place("DinasItem", cell);
        Host.Step();
        // Water comes first, and one frame later the cell is not burning.
        SceneManager.EnvirProcess(MapManager.GetPos(cell), ((int)DisplayType.Water).ToString());
        Host.Step();
        Assert.False(BurnItem.burningPos.ContainsKey(cell));

        // Fire after water still lights the cell within 1.2 s, and water afterwards puts it out
        // within 1.2 s.
        SceneManager.EnvirProcess(MapManager.GetPos(cell), ((int)DisplayType.Fire).ToString());
        Run(1.2f);
        Assert.True(BurnItem.burningPos.ContainsKey(cell));
        SceneManager.EnvirProcess(MapManager.GetPos(cell), ((int)DisplayType.Water).ToString());
        Run(1.2f);
        Assert.False(BurnItem.burningPos.ContainsKey(cell));
    }

    [Fact]
    public void WaterMoistensMudThatSlowsWalkersAndPoisonsTheGrassThatFireThenBurns()
    {
        Vector2 mud = new Vector2(101, 101), grass = new Vector2(103, 101);
        Place("SedimentTrap", mud);
        PoisonGrassItem poison = Place("PoisonGrassItem", grass).GetComponent<PoisonGrassItem>();
        // The monster arrives 0.2 s after the mud is placed and gets no buff while the mud is dry.
        Run(0.2f);
        Monster early = Unit<Monster>(1001, mud);
        Run(0.2f);
        Assert.Empty(early.buffList);

        SceneManager.EnvirProcess(MapManager.GetPos(mud), ((int)DisplayType.Water).ToString());
        SceneManager.EnvirProcess(MapManager.GetPos(grass), ((int)DisplayType.Water).ToString());
        Run(0.2f);
        // Buff ids come from ParameterCFG rows 52 (for the moistened mud) and 50 (for the grass),
        // parsed as uint.
        Assert.Contains(uint.Parse(ParameterCFG.items["52"].Value), early.buffList.Keys);
        Monster walker = Unit<Monster>(1001, grass);
        Run(0.2f);
        Assert.Contains(uint.Parse(ParameterCFG.items["50"].Value), walker.buffList.Keys);

        SceneManager.EnvirProcess(MapManager.GetPos(grass), ((int)DisplayType.Fire).ToString());
        Run(0.5f);
        // Fire on the wet grass destroys the PoisonGrassItem within 30 frames.
        Assert.True(poison == null);
    }

    [Fact]
    public void ColdFreezesDeepWaterIntoIceThatCarriesWalkersUntilItMelts()
    {
        Vector2 cell = new Vector2(101, 101);
        // Cold on a DeepWater tile freezes it within one frame, as MapWaterFrezon.IsFrezon reports
        // for that cell.
        Tile(cell, "DeepWater");
        SceneManager.EnvirProcess(MapManager.GetPos(cell), ((int)DisplayType.Cold).ToString());
        Host.Step();
        Assert.True(MapWaterFrezon.IsFrezon(cell));
        Monster walker = Unit<Monster>(1001, cell);

        // The ice holds the walker for 3 s. Within 6 s it has melted and the walker has died.
        Run(3f);
        Assert.False(walker.isDead);
        Run(3f);
        Assert.False(MapWaterFrezon.IsFrezon(cell));
        Assert.True(walker.isDead);
    }

    [Fact]
    public void TheAltarRaisesAnOwnedElementForItsPriceAndRefusesWithoutTheCoins()
    {
        // Owning element 2 gives the altar 20002 as its first item.
        GameData.myData.elements.Add(2);
        Altar altar = Place("Altar", new Vector2(104, 104)).GetComponent<Altar>();
        AltarItem upgrade = altar.altarItems[0];
        Assert.Equal(20002u, upgrade.itemVo.Id);
        MainUI main = OpenMainUI();
        // The player stands on the upgrade item's grid cell. Its uid is NetProxy.userId and it is
        // GameData.myself, and 0.1 s later MainUI's action button is shown.
        Player player = Unit<Player>(1, MapManager.GetGrid(upgrade.transform.position));
        player.uid = NetProxy.userId;
        GameData.myself = player;
        Run(0.1f);
        Assert.True(main.actionBtn.activeSelf);

        // With one coin short, DoAction raises nothing and the altar stays.
        NetProxy.shortInfo.GoldCoin = upgrade.costMoney - 1;
        main.DoAction();
        Assert.Equal(0u, DataManager.GetElementLevel(2, 1));
        Assert.True(altar.gameObject.activeSelf);

        // With cost + 5 coins, the element reaches level 1 and exactly the cost is taken, leaving
        // 5. The success window opens and the altar is hidden.
        NetProxy.shortInfo.GoldCoin = upgrade.costMoney + 5;
        main.DoAction();
        Assert.Equal(1u, DataManager.GetElementLevel(2, 1));
        Assert.Equal(5u, NetProxy.shortInfo.GoldCoin);
        Assert.True(WindowManager.Instance.HasWindow("AltarSuccessView"));
        Assert.False(altar.gameObject.activeSelf);
    }

    [Fact]
    public void AnAltarOffersTwoUpgradesToAHeroWhoOwnsAllSixElements()
    {
        GameData.myData.elements.AddRange(new uint[] { 1, 2, 3, 4, 5, 6 });
        Altar altar = Place("Altar", new Vector2(104, 104)).GetComponent<Altar>();
        // Every item must carry data and show its add icon.
        Assert.All(altar.altarItems, item => Assert.True(item.itemVo != null && item.addIcon.activeSelf));
    }

    [Fact]
    public void TheBlackMarketSellsForCoinsAndRefusesWithout()
    {
        BlackMarket market = Place("BlackMarket", new Vector2(104, 104)).GetComponent<BlackMarket>();
        BlackMarketItem slot = market.blackMarketList[0];
        MainUI main = OpenMainUI();
        Player player = Unit<Player>(1, MapManager.GetGrid(slot.transform.position));
        player.uid = NetProxy.userId;
        GameData.myself = player;
        Run(0.1f);

        // With price − 1 coins, no item is given and the coins are untouched.
        NetProxy.shortInfo.GoldCoin = slot.itemVo.Price - 1;
        main.DoAction();
        Assert.Equal(0u, NetProxy.shortInfo.ItemId);
        Assert.Equal(slot.itemVo.Price - 1, NetProxy.shortInfo.GoldCoin);

        // At the exact price, after one frame the bought item is carried, coins are 0 and the
        // market lists two slots.
        NetProxy.shortInfo.GoldCoin = slot.itemVo.Price;
        main.DoAction();
        Host.Step();
        Assert.Equal(slot.itemVo.Id, NetProxy.shortInfo.ItemId);
        Assert.Equal(0u, NetProxy.shortInfo.GoldCoin);
        Assert.Equal(2, market.blackMarketList.Count);
    }

    [Fact]
    public void ACageRoomReleasesItsWavesInOrderAndLiftsItsLocksAfterTheLast()
    {
        // A 6 × 6 Cage room is set up by hand with two wave groups in order, two monster spots, no
        // appointed monsters or gifts, and a door at (-0.5, 2) linking it to the test room.
        MapRoom cage = new MapRoom(RoomType.Cage, 110, 100);
        cage.mapSizeX = 6;
        cage.mapSizeY = 6;
        cage.cageMonsterGroup = new List<string> { "1101", "1102" };
        cage.mapScene = new GameObject("Terrain").AddComponent<MapScene>();
        cage.mapScene.mapRoom = cage;
        cage.mapScene.offsetX = 110;
        cage.mapScene.offsetY = 100;
        cage.mapScene.monsterPos = new List<Vector2> { new Vector2(2, 2), new Vector2(3, 3) };
        cage.mapScene.appointMonsters = new List<MapAppointItem>();
        cage.mapScene.appointGifts = new List<MapAppointItem>();
        cage.mapRoomDoor.Add(new MapRoomDoor(3, new Vector2(-0.5f, 2), cage, room));
        // Unit builds the player in the test room. The cage becomes the current room only
        // afterwards, before EnterCreate.
        Player player = Unit<Player>(1, new Vector2(111, 102));
        Singleton<MapManager>.Instance.currRoom = cage;

        cage.EnterCreate(player);
        Host.Step();
        // EnterCreate puts up a DoorLock and the first wave, two monsters of id 1001.
        DoorLock doorLock = UnityEngine.Object.FindObjectsOfType<DoorLock>().FirstOrDefault();
        Assert.NotNull(doorLock);
        Assert.Equal(new uint[] { 1001, 1001 }, cage.enemys.ConvertAll(e => e.actorData.cfgVo.Id));

        // This iterates a copy, so the loop does not depend on what killing does to cage.enemys.
        foreach (Actor enemy in cage.enemys.ToArray()) enemy.ReduceHp(1000u);
        Run(1.5f);
        // The second wave is 1002 and 1003, compared sorted, and the lock's collider still blocks.
        Assert.Equal(new uint[] { 1002, 1003 }, cage.enemys.ConvertAll(e => e.actorData.cfgVo.Id).OrderBy(id => id));
        Assert.True(doorLock.GetComponent<Collider2D>().enabled);

        // After the last wave dies the room is empty and the lock's collider is off. One second
        // later the lock is destroyed.
        foreach (Actor enemy in cage.enemys.ToArray()) enemy.ReduceHp(1000u);
        Run(1f);
        Assert.Empty(cage.enemys);
        Assert.False(doorLock.GetComponent<Collider2D>().enabled);
        Run(1f);
        Assert.True(doorLock == null);
    }

    [Fact]
    public void AWaterMachineSoaksWhoeverStepsInAndAPureMachineWashesAFriendClean()
    {
        Player player = Unit<Player>(1, new Vector2(104, 104));
        player.uid = NetProxy.userId;
        GameData.myself = player;
        Host.Step();

        // Item 30008 leaves the player Wet within 0.2 s, and 30009 then empties the buff list.
        ItemUtil.UseItem(30008);
        Run(0.2f);
        Assert.True(player.HasBuffType(BuffType.Wet));

        ItemUtil.UseItem(30009);
        Run(0.2f);
        Assert.Empty(player.buffList);
    }

    [Fact]
    public void AWaterBombWashesTheMudInItsCrossAndHitsTheUnitsOnIt()
    {
        Player player = Unit<Player>(1, new Vector2(101, 101));
        player.uid = NetProxy.userId;
        GameData.myself = player;
        // Mud lies two cells right, a slime two cells up, and another monster on the diagonal at
        // (102,102). Only the first two share a row or column with the player.
        MapMud mud = Place("Mud", new Vector2(103, 101)).GetComponent<MapMud>();
        Monster slime = Unit<Monster>(1001, new Vector2(101, 103));
        Monster aside = Unit<Monster>(1001, new Vector2(102, 102));
        Host.Step();

        // Item 30011 lays exactly one bomb. 1.7 s after use it has gone off: the mud is destroyed,
        // the slime is hurt, and the diagonal monster is at full hp.
        ItemUtil.UseItem(30011);
        Run(0.2f);
        Assert.Single(Skill_Bomb.allBombList);
        Assert.False(mud == null);
        Run(1.5f);
        Assert.Empty(Skill_Bomb.allBombList);
        Assert.True(mud == null);
        Assert.True(slime.actorData.currHp < slime.actorData.maxHp);
        Assert.Equal(aside.actorData.maxHp, aside.actorData.currHp);
    }

    [Fact]
    public void TheMineItemLaysItsMinesOnLettingGoAndAFoeSetsOneOffIntoAPatchThatBurnsFoesOnly()
    {
        Player player = Unit<Player>(1, new Vector2(101, 101));
        player.uid = NetProxy.userId;
        GameData.myself = player;
        player.Register();
        // A 3 × 3 floor covers x 102–104 and y 100–102 and is centred on the slime at (103,101).
        for (int x = 102; x < 105; x++) for (int y = 100; y < 103; y++) Tile(new Vector2(x, y), "W1_Floor");
        Monster slime = Unit<Monster>(1001, new Vector2(103, 101));
        NetProxy.shortInfo.ItemId = 30013;
        NetProxy.shortInfo.ItemNum = 1;
        MainUI main = OpenMainUI();
        Host.Step();

        // UseItem alone lays no mine within 0.5 s. The effect comes only after ReleaseItem.
        main.UseItem();
        Run(0.5f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Mine>());
        main.ReleaseItem();
        Run(1f);
        // Nine fire patches appear within 1 s, one per floor cell. The slime is hurt, and it dies
        // within 2 s more.
        Assert.Equal(9, UnityEngine.Object.FindObjectsOfType<PondFire>().Length);
        Assert.True(slime.actorData.currHp < slime.actorData.maxHp);
        Run(2f);
        Assert.True(slime.isDead);
        // The patch burns whom the mine may hurt, not the hero who laid it (the slime's drops, a red bead among them, go).
        foreach (DropItem drop in UnityEngine.Object.FindObjectsOfType<DropItem>()) UnityEngine.Object.Destroy(drop.gameObject);
        // With the drops gone, the hero moves onto the centre cell and keeps the same hp for 1 s.
        Host.Step();
        uint hp = player.actorData.currHp;
        player.transform.position = MapManager.GetPos(new Vector2(103, 101));
        Run(1f);
        Assert.Equal(hp, player.actorData.currHp);
    }

    [Fact]
    public void TheReviveItemRaisesTheFallenFoesNearbyOnTheHerosSideForItsHp()
    {
        Player player = Unit<Player>(1, new Vector2(101, 101));
        player.uid = NetProxy.userId;
        GameData.myself = player;
        // Goblin 1002 stands two cells right of the hero. It is killed and left for 1 s before the
        // item is used.
        Monster goblin = Unit<Monster>(1002, new Vector2(103, 101));
        NetProxy.shortInfo.ItemId = 30014;
        NetProxy.shortInfo.ItemNum = 1;
        MainUI main = OpenMainUI();
        Host.Step();
        goblin.ReduceHp(1000u);
        Run(1f);

        // Within 0.5 s the goblin is alive again on the Friend side, and the hero has paid 10 hp.
        // 10 s later the goblin is dead once more.
        main.UseItem();
        Run(0.5f);
        Assert.False(goblin.isDead);
        Assert.Equal(CampType.Friend, goblin.campType);
        Assert.Equal(player.actorData.maxHp - 10, player.actorData.currHp);
        Run(10f);
        Assert.True(goblin.isDead);
    }

    [Fact]
    public void AMudGoblinLeavesAPondWhereItDiesThatSlowsWhoeverStandsInIt()
    {
        // The player shares this cell, key 102102 in pondSubList, with monster 1005.
        Vector2 cell = new Vector2(102, 102);
        Tile(cell, "W1_Floor");
        Monster goblin = Unit<Monster>(1005, cell);
        Player player = Unit<Player>(1, cell);
        Host.Step();

        // This overload takes the damage amount as a string.
        goblin.ReduceHp("1000", 0u, 0f, string.Empty, string.Empty);
        Run(0.5f);
        // Within 0.5 s a Mud pond sits on the cell and the player's speed is 0.5. Within 30 s more
        // the pond list is empty and speed is back to 1.
        Assert.Equal(MapEditorItemType.Mud, PondTerrain.pondSubList[(int)cell.x * 1000 + (int)cell.y].itemType);
        Assert.Equal(0.5f, player.speed);
        Run(30f);
        Assert.Empty(PondTerrain.pondSubList);
        Assert.Equal(1f, player.speed);
    }

    [Fact]
    public void TheMerchantWarnsThriceThenRobsHisStallAndDropsTheStockWhenKilled()
    {
        BlackMarket market = Place("BlackMarket", new Vector2(104, 104)).GetComponent<BlackMarket>();
        Player player = Unit<Player>(1, new Vector2(101, 101));
        // CreateActor is given room.roomId, so the room is first registered in MapRoom.roomDic
        // under that id. The merchant, ActorData 1094, is then the room's only enemy.
        MapRoom.roomDic[room.roomId] = room;
        Singleton<MapManager>.Instance.CreateActor(7, new ActorData(1094), MapManager.GetPos(new Vector2(104, 105)), CampType.Enemy, room.roomId);
        Actor merchant = room.enemys[0];
        Run(2.5f);

        // There are three hits with skill 1001_1 from the player, 3.5 s apart, and each finds the
        // enrage flag still off. After the third the flag is on and every stall slot has been
        // destroyed.
        for (int hit = 0; hit < 3; hit++)
        {
            Assert.False(NetProxy.shortInfo.IsEnrageBlack);
            merchant.ReduceHp(player, SkillLevelCFG.items["1001_1"]);
            Run(3.5f);
        }
        Assert.True(NetProxy.shortInfo.IsEnrageBlack);
        Assert.All(market.blackMarketList, item => Assert.True(item == null));

        // Killing the merchant yields three DropItems within 1.5 s and clears the flag.
        merchant.ReduceHp(1000u);
        Run(1.5f);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<DropItem>().Length);
        Assert.False(NetProxy.shortInfo.IsEnrageBlack);
    }

    /// <summary>A stall rolls out of 10000, so the goods' weights must leave every item of the list a chance.</summary>
    [Fact]
    public void TheBlackMarketOffersTheItemsAtTheEndOfItsGoodsList()
    {
        BlackMarket market = Place("BlackMarket", new Vector2(104, 104)).GetComponent<BlackMarket>();
        HashSet<uint> offered = new HashSet<uint>();
        // The loop's increment runs UpdateShop after each collection, so 100 stocks are seen: the
        // first as placed, then 99 rerolls.
        for (int i = 0; i < 100; i++, market.UpdateShop()) offered.UnionWith(market.blackMarketList.Select(slot => slot.itemVo.Id));
        // Items 30012, 30013 and 30014 must each have appeared at least once.
        Assert.Superset(new HashSet<uint> { 30012, 30013, 30014 }, offered);
    }

    /// <summary>Goods that leave fewer than three distinct items (an empty entry aside) fill the slots they can and hide the rest.</summary>
    [Fact]
    public void AStallWithTwoGoodsLeftShowsThemAndHidesTheThirdSlot()
    {
        BlackMarket market = Place("BlackMarket", new Vector2(104, 104)).GetComponent<BlackMarket>();
        // Rows 21 and 22 are rewritten to three entries weighted 2000 + 4000 + 4000 = 10000, the
        // first entry being item 0.
        foreach (DropVo drop in new[] { DropCFG.items["21"], DropCFG.items["22"] })
        {
            drop.Reward = "0,30001,30002";
            drop.Num = "1,1,1";
            drop.Weights = "2000,4000,4000";
        }
        // UpdateShop runs on a worker thread, so a roll that never finishes fails the test after
        // 5000 ms instead of hanging it.
        Assert.True(System.Threading.Tasks.Task.Run(market.UpdateShop).Wait(5000), "the roll never ends");
        // Only two distinct items exist, so the first two slots show and the third is hidden.
        Assert.Equal(new[] { true, true, false }, market.blackMarketList.Select(slot => slot.gameObject.activeSelf));
    }

    /// <summary>The old stack dropped at the hero's feet stays there until the hero steps off it and back.</summary>
    [Fact]
    public void BuyingAtAStallWhileCarryingAnotherKindLeavesTheOldStackOnTheFloorUntilTheHeroWalksOntoIt()
    {
        BlackMarketItem stall = Place("BlackMarket", new Vector2(104, 104)).GetComponent<BlackMarket>().blackMarketList[0];
        // The first stall slot is set to one of item 30007. The hero stands on it carrying one
        // 30003 with 30 coins.
        stall.SetData(ItemCFG.items["30007"], 1);
        Player player = Unit<Player>(1, MapManager.GetGrid(stall.transform.position));
        GameData.myself = player;
        NetProxy.shortInfo.ItemId = 30003;
        NetProxy.shortInfo.ItemNum = 1;
        NetProxy.shortInfo.GoldCoin = 30;
        MainUI main = OpenMainUI();
        Run(0.2f);

        // After buying, the hero holds 30007, and the only DropItem on the floor is the old 30003.
        main.DoAction();
        Run(2f);
        Assert.Equal(30007u, NetProxy.shortInfo.ItemId);
        DropItem old = UnityEngine.Object.FindObjectsOfType<DropItem>().Single();
        Assert.Equal(30003u, old.itemVo.Id);
        Vector3 floor = old.transform.position;
        // One unit to the side, 0.5 s changes nothing. Back on the drop, 0.5 s later the hero
        // holds 30003 again.
        player.transform.position = floor + Vector3.right;
        Run(0.5f);
        Assert.Equal(30007u, NetProxy.shortInfo.ItemId);
        player.transform.position = floor;
        Run(0.5f);
        Assert.Equal(30003u, NetProxy.shortInfo.ItemId);
    }

    [Fact]
    public void ARollReboundsOffALivePrismsMirrorAndRollsOnPastADeadOne()
    {
        Player player = Unit<Player>(1, new Vector2(101, 104));
        player.obstacleCollider = player.GetComponent<Collider2D>();
        player.bodyRender = new GameObject("Body").AddComponent<SpriteRenderer>();
        // A 0.2 × 2 wall on layer 10 stands at cell (110,104), on the player's row and beyond the
        // prism.
        GameObject wall = new GameObject("Wall") { layer = 10 };
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 2f);
        wall.transform.position = MapManager.GetPos(new Vector2(110, 104));
        MapRoom.roomDic[room.roomId] = room;
        // The prism, ActorData 1093, sits at (105,104) between the player and the wall as the
        // room's first enemy.
        Singleton<MapManager>.Instance.CreateActor(7, new ActorData(1093), MapManager.GetPos(new Vector2(105, 104)), CampType.Enemy, room.roomId);
        Actor prism = room.enemys[0];
        Run(0.5f);

        // While the prism is alive the roll stays short of its x. Once it is dead, the roll passes
        // more than 0.5 beyond it.
        Assert.True(FarthestRoll(player) < prism.transform.position.x);
        prism.ReduceHp(1000u);
        Run(1.5f);
        Assert.True(FarthestRoll(player) > prism.transform.position.x + 0.5f);
    }

    /// <summary>
    /// Casts skill 3056_1 rightwards from the player's current spot and returns the greatest x
    /// reached. After 0.2 s the magic is cleared, then it steps one frame at a time while isForbid
    /// holds, at least one frame and at most 300 (5 s). The player is put back at its start, so a
    /// second call rolls from the same place.
    /// </summary>
    private static float FarthestRoll(Player player)
    {
        Vector3 start = player.transform.position;
        player.attackDirect = Vector2.right;
        SkillManager.UseMagic(player, SkillLevelCFG.items["3056_1"]);
        Run(0.2f);
        player.ClearMagic();
        float farthest = start.x;
        // The == binds tighter than the non-short-circuit |, so i == 0 forces the first frame even
        // if isForbid is already off.
        for (int i = 0; i < 300 && player.isForbid | i == 0; i++)
        {
            Run(1f / 60);
            farthest = Mathf.Max(farthest, player.transform.position.x);
        }
        player.transform.position = start;
        return farthest;
    }

    /// <summary>The home hole's arrow shows its sprites in turn, one each interval, and starts over after the last.</summary>
    [Fact]
    public void TheHolesArrowShowsItsSpritesInTurnEachInterval()
    {
        // Samples are taken at 0.1, 0.4, 0.7 and 1.0 s, and the fourth shows the first sprite
        // again.
        UnityEngine.UI.Image arrow = Place("HoleIn", new Vector2(101, 101)).GetComponentInChildren<UnityEngine.UI.Image>();
        List<string> shown = new List<string>();
        Run(0.1f);
        for (int i = 0; i < 4; i++, Run(0.3f)) shown.Add(arrow.sprite.name);
        Assert.Equal(new[] { "UI_HoleArrow_1", "UI_HoleArrow_2", "UI_HoleArrow_3", "UI_HoleArrow_1" }, shown);
    }

    /// <summary>
    /// Opens the MainUI window and hands back MainUI.Instance, on which tests call DoAction,
    /// UseItem and ReleaseItem.
    /// </summary>
    private MainUI OpenMainUI()
    {
        WindowManager.Instance.OpenWindow("MainUI");
        return MainUI.Instance;
    }

    /// <summary>
    /// Frames as the boot scene runs them: StartUp hands out the events each frame.
    /// </summary>
    private static void Run(float seconds)
    {
        // Runs about seconds × 60 frames, so 1.5 s is 90. Each frame steps the host and then
        // dispatches events with EventSystem.Update, in that order.
        for (int i = 0; i < seconds * 60; i++)
        {
            Host.Step();
            EventSystem.Update();
        }
    }

    private static void Tile(Vector2 cell, string name)
    {
        // Stores the loaded item's MapResourceItem in MapManager.mapGird under x × 1000 + y, so
        // (101,101) becomes 101101. The same key form indexes PondTerrain.pondSubList.
        Singleton<ResourceManager>.Instance.LoadMapItem(name, tile => Singleton<MapManager>.Instance.mapGird[(int)cell.x * 1000 + (int)cell.y] = tile.GetComponent<MapResourceItem>());
    }

    /// <summary>
    /// The map prefab on that cell of the room, as MapScene places it.
    /// </summary>
    private GameObject Place(string name, Vector2 cell)
    {
        // go is filled inside the callback, so this returns null unless LoadMapItem invokes it
        // before returning. The copy is tied to the test room through its MapResourceItem.
        GameObject go = null;
        Singleton<ResourceManager>.Instance.LoadMapItem(name, prefab =>
        {
            go = UnityEngine.Object.Instantiate(prefab, MapManager.GetPos(cell), Quaternion.identity);
            go.GetComponent<MapResourceItem>().mapRoom = room;
        });
        return go;
    }

    private T Unit<T>(uint id, Vector2 cell) where T : Actor
    {
        // Builds the actor by hand: a kinematic body, a 0.05-radius circle collider and an
        // AnimationManager, placed at the cell's world position before the Actor component is
        // added. Players join the Friend side and every other actor type the Enemy side; all enter
        // the test room.
        GameObject go = new GameObject(typeof(T).Name);
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<CircleCollider2D>().radius = 0.05f;
        go.AddComponent<AnimationManager>();
        go.transform.position = MapManager.GetPos(cell);
        T unit = go.AddComponent<T>();
        unit.actorData = new ActorData(id);
        unit.campType = typeof(T) == typeof(Player) ? CampType.Friend : CampType.Enemy;
        unit.EnterRoom(room);
        return unit;
    }
}
