/*
 * Drives combat end to end through the game's own components, advancing frames with Host. The
 * constructor loads every config table from data/config, fixes the random seed, builds a room and
 * a hero wired as the player, and lets PlayerInput start. Each test then adds walls, monsters,
 * rocks or drops and the HUD, presses PlayerInput or MainUI handlers, waits, and checks positions,
 * hit points, energy and the spawned effects. Spawn builds monsters with one component set, and
 * Hud opens MainUI through WindowManager, so the UI tests read what the player would see. Dispose
 * restores the static state that the next test would otherwise inherit.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Combat in a room on the sample tables and the skill prefabs of data/: the hero driven by PlayerInput, monsters with their AI.</summary>
public class CombatTests : Frames
{
    /// <summary>
    /// Field initializers run before the constructor body, so this keeps the data folder as it was
    /// before the constructor repoints it, and Dispose can put it back.
    /// </summary>
    private readonly string dataFolder = Application.streamingAssetsPath;
    /// <summary>
    /// The room and hero are rebuilt for each test, because xUnit creates a new instance of the
    /// class for every test.
    /// </summary>
    private readonly MapRoom room;
    private readonly Player hero;

    public CombatTests()
    {
        // Climbs from the test binary's folder until one holds Game.sln, so data/ is found at any
        // depth of build output; some ancestor folder must hold that file.
        string dir = System.AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        Application.streamingAssetsPath = Path.Combine(dir, "data");
        // Init fills CfgFiles.files, and each table is then read from config/<key>.bytes, before
        // any actor below is created.
        CfgFiles.Init();
        foreach (KeyValuePair<string, BaseCFG> table in CfgFiles.files)
        {
            table.Value.Read(new BinaryReader(File.OpenRead(Path.Combine(dir, "data", "config", table.Key + ".bytes"))));
        }
        // A fixed seed makes random rolls repeat from run to run, so exact numbers such as the
        // drop and the damage can be asserted.
        MathUtil.SetSeed(1);
        // Fresh network info, so element levels or carried items that one test adds do not carry
        // into the next.
        NetProxy.gameInfo = new GameInfo();
        NetProxy.shortInfo = new ShortInfo();
        room = new MapRoom(RoomType.Normal);

        GameObject go = new GameObject("hero");
        go.layer = LayerUtil.LayerToPlayer();
        go.AddComponent<Rigidbody2D>();
        CircleCollider2D body = go.AddComponent<CircleCollider2D>();
        // The hero and monsters all use this small radius; the wall test's stopping point depends
        // on it.
        body.radius = 0.05f;
        go.AddComponent<AnimationManager>();
        go.AddComponent<Movement>();
        hero = go.AddComponent<Player>();
        hero.obstacleCollider = body;
        GameObject model = new GameObject("Body");
        model.transform.SetParent(go.transform, false);
        hero.bodyRender = model.AddComponent<SpriteRenderer>();
        // The hero's data and GameData.myData must be the same object. Tests that switch to hero 2
        // reassign both and relink actor.
        hero.actorData = GameData.myData = new ActorData(1, 1);
        hero.actorData.actor = hero;
        // The hero owns elements 1, 2 and 3. Tests that need element 4 add it, and choosing an
        // element outside this list is refused.
        hero.actorData.elements.AddRange(new uint[] { 1, 2, 3 });
        hero.uid = NetProxy.userId;
        hero.campType = CampType.Friend;
        // Attacks aim toward +x, where the tests place enemies; friends stand at negative x.
        hero.attackDirect = Vector2.right;
        hero.Register();
        hero.EnterRoom(room);
        GameData.myself = hero;
        // GameData.elements holds the elements chosen for the next combo, as opposed to the hero's
        // owned ones; it starts empty.
        GameData.elements.Clear();
        // PlayerInput is added only after GameData.myself is set, and one step lets it start
        // before any test presses.
        go.AddComponent<PlayerInput>();
        Host.Step();
    }

    public override void Dispose()
    {
        // The base class is disposed first; then the statics this class changed are reset.
        base.Dispose();
        Application.streamingAssetsPath = dataFolder;
        GameData.myself = null;
        GameData.elements.Clear();
        // Item cooldowns are held statically, so without clearing, a later test's first item use
        // could be refused.
        ItemUtil.itemCD.Clear();
    }

    /// <summary>A monster as its prefab holds it: body collider, AI of its AIRes, and an animator whose attack states call ExecuteAttack.</summary>
    private Monster Spawn(uint id, CampType camp, float x)
    {
        // Monsters stand on the y = 0 line with the hero at the origin, so x alone gives their
        // distance.
        GameObject go = new GameObject("monster" + id);
        go.layer = LayerUtil.LayerToActor();
        go.transform.position = new Vector3(x, 0, 0);
        CircleCollider2D body = go.AddComponent<CircleCollider2D>();
        body.radius = 0.05f;
        go.AddComponent<AnimationManager>();
        Monster monster = go.AddComponent<Monster>();
        monster.movement = go.AddComponent<Movement>();
        monster.obstacleCollider = body;
        // The monster's row in the tables comes from id; AIRes in that row names its AI class.
        monster.actorData = new ActorData(id, 1);
        monster.actorData.actor = monster;
        monster.campType = camp;
        monster.uid = SceneBase.RandUniqueId();
        monster.Register();
        monster.EnterRoom(room);
        GameObject model = new GameObject("Body");
        model.transform.SetParent(go.transform, false);
        Animator animator = model.AddComponent<Animator>();
        animator.states.Add(new AnimatorState { name = AnimationName.Idle, loop = true });
        // The attack lasts 0.5 s, and the event at 0.2 s calls ExecuteAttack on AnimationAttack on
        // the same object, so the hit lands partway through the swing.
        animator.states.Add(new AnimatorState { name = AnimationName.Normal_Attack1, length = 0.5f, events = { new AnimationEvent { time = 0.2f, functionName = "ExecuteAttack" } } });
        model.AddComponent<AnimationAttack>();
        // Only enemies get AI, found by type name in the assembly that holds AIBase. Tests destroy
        // it when the monster should stand still or only take hits.
        if (camp == CampType.Enemy) go.AddComponent(typeof(AIBase).Assembly.GetType(monster.actorData.cfgVo.AIRes));
        return monster;
    }

    [Fact]
    public void TheMoveStickMovesTheHeroAtItsSpeedUntilAWall()
    {
        GameObject wall = new GameObject("wall");
        wall.layer = 10;
        // The box is 0.2 wide at x = 1, so its face is at 0.9, and a hero of radius 0.05 stops at
        // about 0.9 − 0.05 = 0.85.
        wall.transform.position = new Vector3(1, 0, 0);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 2);
        PlayerInput input = hero.GetComponent<PlayerInput>();

        input.MoveJoystick(new Vector2(50, 0));
        Host.Step();
        // A single step moves the hero 0.018 along x.
        Assert.Equal(0.018f, hero.transform.position.x, 4);
        Host.Wait(3);
        input.MoveJoystick(Vector2.zero);
        Host.Step();

        Assert.Equal(0.85f, hero.transform.position.x, 2);
        // Releasing the stick ends the walk state as well as the motion.
        Assert.False(hero.moveStatus);
    }

    [Fact]
    public void APauseFreezesTheWalkingMonsterAndTheHero()
    {
        Monster slime = Spawn(1001, CampType.Enemy, 2f);
        // Without AI, only the Move below drives the slime left toward the hero.
        Object.Destroy(slime.GetComponent<AIBase>());
        slime.movement.Move(new Vector2(-2, 0));
        hero.GetComponent<PlayerInput>().MoveJoystick(new Vector2(50, 0));
        Host.Wait(0.5f);
        Vector3 walker = slime.transform.position, walking = hero.transform.position;
        Assert.True(walker.x < 2f && walking.x > 0f);

        // Once timeScale is 0, two seconds of frames must leave both positions exactly as they
        // were.
        Time.timeScale = 0;
        Host.Wait(2);
        Assert.Equal(walker, slime.transform.position);
        Assert.Equal(walking, hero.transform.position);
    }

    [Fact]
    public void ElementButtonsPickTheComboAndThePressPaysItsEnergy()
    {
        PlayerInput input = hero.GetComponent<PlayerInput>();
        // Choosing 2 then 1 gives the same combo as 1 then 2; the id does not depend on the order
        // of choice.
        input.SelectElement(2);
        input.SelectElement(1);
        Assert.Equal(3012u, hero.currSkillData.skillVo.Id);
        // Element 6 is not owned, so the choice is refused and the count stays at 2.
        input.SelectElement(6);
        Assert.Equal(2, GameData.elements.Count);

        input.AttackJoystick(new Vector2(50, 0));
        // The press pays the energy of each chosen element: from the maximum, minus the cost of
        // the first and of the second.
        Assert.Equal(hero.actorData.maxSpValue - hero.actorData.spEnergy[0] - hero.actorData.spEnergy[1], hero.actorData.currSpValue);
        Assert.True(hero.hasCreateMagic);
        Assert.Empty(GameData.elements);
    }

    /// <summary>Each family of combo (charge and release, hold for a series, release, a beam, a dash, a blink; hero 2's
    /// locked casts) and the element's instant trigger on the press: cast by its elements from the start.</summary>
    [Theory]
    [InlineData(new uint[] { 1 }, 1001u)]
    [InlineData(new uint[] { 1, 2 }, 3012u)]
    [InlineData(new uint[] { 1, 3 }, 3013u)]
    [InlineData(new uint[] { 1, 4 }, 3014u)]
    [InlineData(new uint[] { 1, 5 }, 3015u)]
    [InlineData(new uint[] { 1, 6 }, 3016u)]
    [InlineData(new uint[] { 2, 3 }, 3023u)]
    [InlineData(new uint[] { 2, 4 }, 3024u)]
    [InlineData(new uint[] { 2, 5 }, 3025u)]
    [InlineData(new uint[] { 2, 6 }, 3026u)]
    [InlineData(new uint[] { 3, 4 }, 3034u)]
    [InlineData(new uint[] { 3, 5 }, 3035u)]
    [InlineData(new uint[] { 3, 6 }, 3036u)]
    [InlineData(new uint[] { 4, 5 }, 3045u)]
    [InlineData(new uint[] { 4, 6 }, 3046u)]
    [InlineData(new uint[] { 1, 2, 3 }, 3123u)]
    [InlineData(new uint[] { 1, 2, 4 }, 3124u)]
    [InlineData(new uint[] { 1, 2, 5 }, 3125u)]
    [InlineData(new uint[] { 1, 2, 6 }, 3126u)]
    [InlineData(new uint[] { 1, 3, 4 }, 3134u)]
    [InlineData(new uint[] { 1, 3, 5 }, 3135u)]
    [InlineData(new uint[] { 1, 3, 6 }, 3136u)]
    [InlineData(new uint[] { 1, 4, 5 }, 3145u)]
    [InlineData(new uint[] { 1, 4, 6 }, 3146u)]
    [InlineData(new uint[] { 1, 5, 6 }, 3156u)]
    [InlineData(new uint[] { 2, 3, 4 }, 3234u)]
    [InlineData(new uint[] { 2, 3, 5 }, 3235u)]
    [InlineData(new uint[] { 2, 3, 6 }, 3236u)]
    [InlineData(new uint[] { 2, 4, 5 }, 3245u)]
    [InlineData(new uint[] { 2, 4, 6 }, 3246u)]
    [InlineData(new uint[] { 2, 5, 6 }, 3256u)]
    [InlineData(new uint[] { 3, 4, 5 }, 3345u)]
    [InlineData(new uint[] { 3, 4, 6 }, 3346u)]
    [InlineData(new uint[] { 3, 5, 6 }, 3356u)]
    [InlineData(new uint[] { 4, 5, 6 }, 3456u)]
    [InlineData(new uint[] { 1, 5 }, 2015u)]
    [InlineData(new uint[] { 1, 2, 5 }, 2125u)]
    [InlineData(new uint[] { 2, 3, 4 }, 2234u)]
    [InlineData(new uint[] { 2, 4, 6 }, 2246u)]
    [InlineData(new uint[0], 4001u)]
    public void EachSkillFamilyHurtsTheEnemyInReachAndNotTheFriend(uint[] elements, uint skillId)
    {
        // Ids with thousands digit 2 are hero 2's locked casts, so the hero's data is swapped to
        // hero 2 before the elements are added.
        if (skillId / 1000 == 2)
        {
            hero.actorData = GameData.myData = new ActorData(2, 1);
            hero.actorData.actor = hero;
        }
        hero.actorData.elements.AddRange(elements);
        // The friend stands behind the hero and the enemy ahead in the attack direction, both
        // within reach.
        Monster friend = Spawn(1002, CampType.Friend, -0.25f);
        Monster enemy = Spawn(1002, CampType.Enemy, 0.35f);
        Object.Destroy(enemy.GetComponent<AIBase>());
        // With no elements chosen there is no combo, so a Press-type level for element 1 makes the
        // press fire that element's instant trigger; no id is checked in that case.
        if (elements.Length == 0) NetProxy.shortInfo.ElementLevels.Add(new ElementLevel { Id = 1, Type = (uint)TriggerSkillType.Press, Level = 1 });
        PlayerInput input = hero.GetComponent<PlayerInput>();
        foreach (uint element in elements) input.SelectElement(element);
        if (elements.Length > 0) Assert.Equal(skillId, hero.currSkillData.skillVo.Id);

        input.AttackJoystick(new Vector2(50, 0));
        // Holding for half a second lets charge-and-release and hold-for-a-series combos act
        // before the stick is released.
        Host.Wait(0.5f);
        input.AttackJoystick(Vector2.zero);
        Host.Wait(1);

        Assert.True(enemy.actorData.currHp < enemy.actorData.maxHp, "enemy unhurt");
        Assert.Equal(friend.actorData.maxHp, friend.actorData.currHp);
    }

    /// <summary>The bouncing shot (3234, three shots) sends one ball at each of three foes in its reach.</summary>
    [Fact]
    public void TheBouncingShotSendsABallAtEachOfThreeFoesInReach()
    {
        // The hero now owns 1 to 4, so the combo 2, 3, 4 can be chosen.
        hero.actorData.elements.Add(4);
        Monster[] foes = { Spawn(1002, CampType.Enemy, 0.35f), Spawn(1002, CampType.Enemy, 0.4f), Spawn(1002, CampType.Enemy, 0.45f) };
        foreach (Monster foe in foes) Object.Destroy(foe.GetComponent<AIBase>());
        PlayerInput input = hero.GetComponent<PlayerInput>();
        foreach (uint element in new uint[] { 2, 3, 4 }) input.SelectElement(element);

        input.AttackJoystick(new Vector2(50, 0));
        Host.Step();
        input.AttackJoystick(Vector2.zero);
        Host.Step();

        // Sorting both uid lists makes the check independent of order: exactly one ball follows
        // each foe, none is shared and none is left out.
        Assert.Equal(foes.Select(f => f.uid).OrderBy(u => u), Object.FindObjectsOfType<Cast_Follow_Bouncy>().Select(b => b.followTarget.uid).OrderBy(u => u));
    }

    /// <summary>A fully charged bouncing shot (3234) hands its charge on to each ball that bounces on from a hit.</summary>
    [Fact]
    public void EachBounceCarriesTheChargeOfTheShot()
    {
        hero.actorData.elements.Add(4);
        foreach (float x in new[] { 0.35f, 0.5f }) Object.Destroy(Spawn(1002, CampType.Enemy, x).GetComponent<AIBase>());
        PlayerInput input = hero.GetComponent<PlayerInput>();
        foreach (uint element in new uint[] { 2, 3, 4 }) input.SelectElement(element);

        input.AttackJoystick(new Vector2(50, 0));
        // Holding for 1.1 s is taken as a full charge before release.
        Host.Wait(1.1f);
        input.AttackJoystick(Vector2.zero);
        HashSet<Cast_Follow_Bouncy> balls = new HashSet<Cast_Follow_Bouncy>();
        // Balls are destroyed and new ones appear as they bounce, so every ball seen over 120
        // frames goes into the set.
        for (int frame = 0; frame < 120; frame++, Host.Step()) balls.UnionWith(Object.FindObjectsOfType<Cast_Follow_Bouncy>());

        // More than two balls means at least one bounce happened after the first shots.
        Assert.True(balls.Count > 2, balls.Count + " balls");
        Assert.All(balls, ball => Assert.Equal(1f, ball.addPower));
    }

    /// <summary>The charged series slashes (3246; hero 2's locked 2246, three shields a volley) fire each Interval while the full charge is held.</summary>
    [Theory]
    [InlineData(1u, 3246u)]
    [InlineData(2u, 2246u)]
    public void AHeldFullChargeKeepsSlashingEachInterval(uint heroId, uint skillId)
    {
        hero.actorData = GameData.myData = new ActorData(heroId, 1);
        hero.actorData.actor = hero;
        // Both heroes own 2, 4 and 6, so the same choice gives each hero its own combo.
        hero.actorData.elements.AddRange(new uint[] { 2, 4, 6 });
        Object.Destroy(Spawn(1002, CampType.Enemy, 0.35f).GetComponent<AIBase>());
        PlayerInput input = hero.GetComponent<PlayerInput>();
        foreach (uint element in new uint[] { 2, 4, 6 }) input.SelectElement(element);
        Assert.Equal(skillId, hero.currSkillData.skillVo.Id);

        HashSet<MagicEffectBase> shots = new HashSet<MagicEffectBase>();
        input.AttackJoystick(new Vector2(50, 0));
        // The stick is never released; shots are collected over 120 frames, since earlier ones may
        // already be gone.
        for (int frame = 0; frame < 120; frame++, Host.Step()) shots.UnionWith(Object.FindObjectsOfType<MagicEffectBase>());

        Assert.True(shots.Count > 3, shots.Count + " shots");
    }

    /// <summary>The tutorial's rocks give way to a Phoenix-tagged magic only.</summary>
    [Theory]
    [InlineData(new uint[] { 1, 3 }, true)]
    [InlineData(new uint[] { 1, 2, 3 }, false)]
    public void OnlyThePhoenixBreaksTheTutorialsRocks(uint[] elements, bool broken)
    {
        GameObject rocks = new GameObject("Rocks");
        rocks.transform.position = new Vector3(0.5f, 0, 0);
        rocks.AddComponent<GuidePhoenixTrigger>().destroyEffect = new GameObject("fx");
        // A trigger collider, so spells pass into it and report the contact rather than being
        // stopped.
        rocks.AddComponent<BoxCollider2D>().isTrigger = true;
        PlayerInput input = hero.GetComponent<PlayerInput>();
        foreach (uint element in elements) input.SelectElement(element);

        input.AttackJoystick(new Vector2(50, 0));
        Host.Step();
        input.AttackJoystick(Vector2.zero);
        Host.Wait(1);

        // A destroyed Unity object compares equal to null, so this reads as "the rocks are gone".
        Assert.Equal(broken, rocks == null);
    }

    [Fact]
    public void TheMonstersAIAttackLandsThroughItsAnimationEvent()
    {
        Monster goblin = Spawn(1002, CampType.Enemy, 0.2f);
        uint full = hero.actorData.currHp;

        // The AI needs time to pick its target and start the attack state.
        Host.Wait(1.5f);
        Assert.Same(hero, goblin.targetObject);
        Assert.Equal(AnimationName.Normal_Attack1, goblin.animationManager.currName);
        Host.Wait(1);

        // Exactly one hit of 8 lands through the animation event during the next second.
        Assert.Equal(full - 8, hero.actorData.currHp);
    }

    [Fact]
    public void AColdHitSlowsTheMonsterUntilTheBuffEnds()
    {
        Monster slime = Spawn(1001, CampType.Enemy, 0.5f);
        slime.ReduceHp(hero, SkillLevelCFG.items["1005_1"]);
        Assert.True(slime.HasBuffType(BuffType.Cold));
        // The cold buff from row 1005_1 lowers the speed from 1 to 0.7.
        Assert.Equal(0.7f, slime.speed, 3);

        // Waiting past 3 s lets the buff end, and the speed returns to exactly 1.
        Host.Wait(3.1f);
        Assert.False(slime.HasBuffType(BuffType.Cold));
        Assert.Equal(1f, slime.speed);
    }

    [Fact]
    public void AKillDropsFromItsDropRowCastsItsDeathSkillAndThePickupReachesTheElements()
    {
        // All of drop row 1's weight goes to its last entry, so the drop is certain and asserted
        // by id.
        DropCFG.items["1"].Weights = "0,0,0,100";
        // The HUD is opened before the kill so that the drop and the pickup have a MainUI to
        // report to.
        Hud();
        hero.actorData.elements.Clear();
        // The hero stands far off, so it is neither hit by the death skill nor takes the drop
        // early.
        hero.transform.position = new Vector3(-2, 0, 0);
        Monster slime = Spawn(1001, CampType.Enemy, 0.3f);
        Monster friend = Spawn(1002, CampType.Friend, 0.5f);

        // 100 base damage kills the slime; empty Buff fields apply no buff.
        slime.ReduceHp(hero, new SkillLevelVo { BaseDamage = "100", Buff = "", BuffFigure = "" });
        Host.Wait(0.5f);
        // The friend at 0.5 loses 5 to the slime's death skill.
        Assert.Equal(friend.actorData.maxHp - 5, friend.actorData.currHp);
        DropItem drop = Object.FindObjectsOfType<DropItem>().Single();
        Assert.Equal(20003u, drop.itemVo.Id);

        hero.transform.position = drop.transform.position;
        Host.Wait(0.5f);
        // The owned elements were cleared first, so the pickup's element 3 is the whole list; the
        // drop is destroyed once taken.
        Assert.Equal(new List<uint> { 3 }, hero.actorData.elements);
        Assert.True(drop == null);
    }

    [Fact]
    public void ACarriedItemsCooldownRefusesASecondUse()
    {
        MainUI main = new GameObject("MainUI").AddComponent<MainUI>();
        NetProxy.shortInfo.ItemId = 30001;
        NetProxy.shortInfo.ItemNum = 2;
        // Energy starts at 0 so that the first use's gain shows.
        hero.actorData.currSpValue = 0;

        main.UseItem();
        uint energy = hero.actorData.currSpValue;
        Assert.True(energy > 0);
        main.UseItem();
        // The second use falls within the cooldown, so the energy does not change.
        Assert.Equal(energy, hero.actorData.currSpValue);

        Host.Wait(5.1f);
        main.UseItem();
        Assert.True(hero.actorData.currSpValue > energy);
    }

    /// <summary>MainUI as data/prefabs/gui/MainUI.json holds it, opened as the level opens it.</summary>
    private static MainUI Hud()
    {
        NetProxy.mailList = new List<MailTitle>();
        Singleton<CameraManager>.Instance.mainCamera = new GameObject("Camera").AddComponent<Camera>();
        WindowManager.Instance.OpenWindow("MainUI");
        // One update delivers the events queued by opening the window, so MainUI.Instance is
        // ready.
        EventSystem.Update();
        return MainUI.Instance;
    }

    /// <summary>The combos the HUD lists, sorted: each one's element ids (a faded slot marked ~), and "ok" on a ticked one.</summary>
    private static string[] Combos(MainUI main)
    {
        // Each active combo becomes its active element icons' suffixes, with ~ on a faded one and
        // " ok" when skillOk is shown, as in "1 2~". Sorting keeps the comparison independent of
        // list order.
        return main.GetComponentInChildren<SkillCommandView>().skillCommandItems.Where(c => c.gameObject.activeSelf)
            .Select(c => string.Join(" ", c.skillElementItems.Where(e => e.gameObject.activeSelf).Select(e => e.elementIcon.sprite.name.Substring(13) + (e.elementIcon.color.a < 1 ? "~" : ""))) + (c.skillOk.activeSelf ? " ok" : ""))
            .OrderBy(c => c).ToArray();
    }

    /// <summary>
    /// The element buttons show the owned elements and build the combo; the list holds the hero's own combos with the
    /// chosen elements (ticked when complete, later slots faded) until the cast clears it. The carried item shows its count.
    /// </summary>
    [Fact]
    public void TheElementButtonsBuildACombosListThatTheCastClearsAndTheCarriedItemShowsItsCount()
    {
        MainUI main = Hud();
        NetProxy.shortInfo.ItemId = 30001;
        NetProxy.shortInfo.ItemNum = 2;
        // The update after the dispatch delivers the event, so the item icon and count are shown.
        EventSystem.DispatchEvent(EventType.UpdateCarryItem);
        EventSystem.Update();
        Assert.Equal("Icon_Item_30001 2", main.itemIcon.sprite.name + " " + main.itemNum.text);
        Assert.Equal("btn_spell_1 btn_spell_2 btn_spell_3", string.Join(" ", main.elementIcons.Select(i => i.sprite.name)));

        // The argument is the button's index: 0 picks element 1, and the list shows every combo
        // that holds it, with "1" alone ticked as complete.
        main.SelectElement(0);
        EventSystem.Update();
        Assert.Equal(new[] { "1 2~", "1 2~ 3~", "1 3~", "1 ok" }, Combos(main));
        // Index 1 adds element 2; only combos holding both remain, and "1 2" is now complete.
        main.SelectElement(1);
        EventSystem.Update();
        Assert.Equal(new[] { "1 2 3~", "1 2 ok" }, Combos(main));

        hero.GetComponent<PlayerInput>().AttackJoystick(new Vector2(50, 0));
        EventSystem.Update();
        Host.Wait(0.4f);
        // The cast empties the chosen elements, and with them the list.
        Assert.Empty(Combos(main));
    }

    /// <summary>
    /// An element drop that the hero lacks shows, while the hero stands near, each swap with the three held elements and
    /// the triple's spell name; taking it hides the tip.
    /// </summary>
    [Fact]
    public void AnElementDropNearTheHeroShowsItsSwapsUntilTheHeroTakesIt()
    {
        MainUI main = Hud();
        // The hero is moved away before the drop is created, so it is not taken before the tip can
        // be checked.
        hero.transform.position = new Vector3(-2, 0, 0);
        Singleton<MapManager>.Instance.CreateDropItemLocal(1, 20004, 1, new Vector2(1, 0));
        Host.Wait(1);
        DropItem drop = Object.FindObjectsOfType<DropItem>().Single();
        // Standing 0.4 away is near enough to show the tip but not enough to take the drop.
        hero.transform.position = drop.transform.position + new Vector3(0.4f, 0);
        Host.Wait(0.2f);

        Assert.True(main.elementTip.gameObject.activeSelf);
        // Each swap puts the dropped element 4 in place of one held element.
        Assert.Equal(new[] { "124", "143", "423" }, main.elementTip.elementTipItems.Select(t => string.Concat(t.elements.Select(e => e.sprite.name.Substring(15)))));
        Assert.Equal(LanguageManager.GetText(SkillLevelCFG.items["3124_1"].Name), main.elementTip.elementTipItems[0].skillName.text);
        hero.transform.position = drop.transform.position;
        Host.Wait(0.2f);
        Assert.False(main.elementTip.gameObject.activeSelf);
        // After taking the drop, the owned elements read 2, 3, 4.
        Assert.Equal(new List<uint> { 2, 3, 4 }, hero.actorData.elements);
    }
}
