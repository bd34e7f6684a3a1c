/*
 * Runs each boss in the boss room that RoomFrames builds, then drives its hp with HurtTo to the
 * fractions where its phases change and checks the behaviour of each phase. Boss creates the actor
 * the way the map does, steps once so it exists, and fetches the one instance of its type. Within
 * advances the frame clock at 1/60 s a step until a condition holds or the time runs out.
 * AssertTheStageEnded is the common ending: no boss left, level over, and the next-stage door
 * present one step later.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The bosses from their prefabs and the sample tables in data/, each in a 12 x 10 boss stage room (grid x, y at
/// world 0.2 x, 0.2 y) with the hero as GameData.myself at the room's birth cell (6, 2).
/// </summary>
public class BossTests : RoomFrames
{
    /// <summary>
    /// The room type and scene type passed to the base select a boss room and boss scene.
    /// </summary>
    public BossTests() : base(RoomType.Boss, SceneType.Boss)
    {
    }

    /// <summary>The boss as MapManager creates it from its ActorCFG row and prefab.</summary>
    private T Boss<T>(uint id, float x, float y) where T : Monster
    {
        map.CreateActor(id, new Vector2(x, y), CampType.Enemy, room.roomId);
        Host.Step();
        // Single throws unless exactly one object of type T exists, so each test creates only one
        // boss of that type.
        return Object.FindObjectsOfType<T>().Single();
    }

    private static bool Within(float seconds, System.Func<bool> condition)
    {
        // The condition is checked before each step and once more after the loop, so a condition
        // first met on the last step still counts; Within(3, …) checks across at most 180 steps.
        for (float t = 0; t < seconds; t += 1 / 60f)
        {
            if (condition()) return true;
            Host.Step();
        }
        return condition();
    }

    private void AssertTheStageEnded()
    {
        Assert.Empty(room.boss);
        Assert.True(map.levelOver);
        // The door is looked for only after one more step past levelOver.
        Host.Step();
        Assert.NotNull(GameObject.Find("NextStageDoor(Clone)"));
    }

    [Fact]
    public void YetiSlamsThenFightsOnAndRevivesOnceBeforeItsDeathEndsTheStage()
    {
        // The level-1 row's Skills are rewritten before creation so the Yeti is built with skill
        // 5098_1.
        ActorCFG.items["1099_1"].Skills = "5098_1";
        Yeti yeti = Boss<Yeti>(1099, 1.2f, 0.7f);
        uint heroHp = hero.actorData.currHp;

        Assert.True(Within(3, () => hero.actorData.currHp < heroHp));
        Host.Step();
        // Once the slam has landed and a step has passed, the Yeti holds no magic and no longer
        // counts one as created.
        Assert.Null(yeti.magicBase);
        Assert.False(yeti.hasCreateMagic);
        heroHp = hero.actorData.currHp;
        Host.Wait(7f);
        Assert.True(hero.actorData.currHp < heroHp);

        // The first lethal hit does not kill: the Yeti turns immune and plays Broken, then after 7
        // s it is back at full hp and can be hurt again.
        HurtTo(yeti, 0);
        Assert.False(yeti.isDead);
        Assert.True(yeti.isImmune);
        Assert.Equal(AnimationName.Broken, yeti.animationManager.currName);
        Host.Wait(7f);
        Assert.Equal(yeti.actorData.maxHp, yeti.actorData.currHp);
        Assert.False(yeti.isImmune);

        // The second lethal hit kills it, which is the one revive the test name refers to.
        HurtTo(yeti, 0);
        Assert.True(yeti.isDead);
        AssertTheStageEnded();
        // A dead body's AI only waits: no more slams.
        heroHp = hero.actorData.currHp;
        Host.Wait(5f);
        Assert.Equal(heroHp, hero.actorData.currHp);
    }

    [Fact]
    public void World2BossWindPushesTheHeroItsStagesFollowItsHpAndAHandBreaksItsShell()
    {
        // The boss sits above the hero, who starts at world (1.2, 0.4); after 3.6 s the hero
        // drifts at −0.25 in y, and the room holds four enemies including the boss.
        World2Boss boss = Boss<World2Boss>(2099, 1.2f, 1.6f);
        Host.Wait(3.6f);
        Assert.Equal(-0.25f, hero.rigidbody2d.velocity.y, 3);
        Assert.Equal(4, room.enemys.Count);

        // The hero is moved off to (2, 1) so the return at the next stage change can be seen.
        hero.transform.position = new Vector3(2, 1, 0);
        // Dropping to 60% stops time (timeScale 0) and makes the hero forbidden and immune until
        // the hero is set back within 0.45 of (1.2, 0.4) and time runs again.
        HurtTo(boss, 0.6f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(hero.isForbid && hero.isImmune);
        Assert.True(Within(5, () => !hero.isForbid));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new Vector2(1.2f, 0.4f), (Vector2)hero.transform.position, new Vector2Comparer(0.45f));

        HurtTo(boss, 0.2f);
        Assert.True(boss.isImmune);
        Assert.True(Within(5, () => !hero.isForbid));
        // Every check pins the hero back at (0.6, 1.05), so the hero stays there until the boss's
        // immunity ends.
        Assert.True(Within(10, () =>
        {
            hero.transform.position = new Vector3(0.6f, 1.05f, 0);
            return !boss.isImmune;
        }));

        // The kill leaves room.enemys empty, so the enemies counted at the start are gone too.
        HurtTo(boss, 0);
        Assert.True(boss.isDead);
        Assert.Empty(room.enemys);
        AssertTheStageEnded();
        // Gone while the camera is still there: its OnDestroy turns the camera's effect back on.
        Object.Destroy(boss.gameObject);
        Host.Step();
    }

    /// <summary>After the account's first kill of it the boss comes at level 2, whose row gives it its other skill.</summary>
    [Fact]
    public void World3BossAtLevel2StrikesAroundItWithItsSecondAttack()
    {
        NetProxy.gameInfo.MonsterKillsTotal.Add(new MonsterKill { ActorId = 3099, KillNum = 1 });
        World3Boss boss = Boss<World3Boss>(3099, 1.2f, 1.2f);
        Assert.Equal(2u, boss.actorData.cfgVo.Level);
        uint heroHp = hero.actorData.currHp;
        // At level 2, World3_BossAttack2Magic turns up as the boss's magic within 20 s and the
        // hero is hurt soon after.
        Assert.True(Within(20, () => boss.magicBase is World3_BossAttack2Magic));
        Assert.True(Within(3, () => hero.actorData.currHp < heroHp));
    }

    [Fact]
    public void World4BossAtLevel2ThrowsCagesThatHatchBombLizards()
    {
        NetProxy.gameInfo.MonsterKillsTotal.Add(new MonsterKill { ActorId = 4099, KillNum = 1 });
        World4Boss boss = Boss<World4Boss>(4099, 1.2f, 1.2f);
        Assert.True(Within(60, () => boss.magicBase is World4BossThrowLizard));
        // The cage's hatching shows as an enemy whose config id is 1018.
        Assert.True(Within(5, () => room.enemys.Any(o => o.actorData.cfgVo.Id == 1018)));
    }

    [Fact]
    public void World3BossTakesAnElementBelowHalfHpWhichOnlyABigEnoughHitBreaks()
    {
        World3Boss boss = Boss<World3Boss>(3099, 1.2f, 1.2f);
        uint heroHp = hero.actorData.currHp;
        Assert.True(Within(8, () => hero.actorData.currHp < heroHp));

        HurtTo(boss, 0.4f);
        // Below half hp the boss takes element 2, turns immune, and brings four World3BossBomb
        // enemies before its kernel shows and the immunity ends.
        Assert.True(Within(40, () => boss.bossElementId == 2));
        Assert.True(boss.isImmune);
        Assert.True(Within(8, () => room.enemys.Count(e => e is World3BossBomb) == 4));
        Assert.True(Within(60, () => boss.bossKernel.activeSelf && !boss.isImmune));
        uint hp = boss.actorData.currHp;
        // The kernel's figure is the row's ParameterValue read as an unsigned number.
        uint kernelHp = uint.Parse(boss.actorData.cfgVo.ParameterValue);
        // A hit one short of that figure leaves the hp and the element unchanged; the following
        // hit of 2 clears the element and hides the kernel.
        boss.ReduceHp(hero, new SkillLevelVo { BaseDamage = (kernelHp - 1).ToString(), Buff = "", BuffFigure = "" });
        Assert.Equal(hp, boss.actorData.currHp);
        Assert.Equal(2u, boss.bossElementId);
        boss.ReduceHp(hero, new SkillLevelVo { BaseDamage = "2", Buff = "", BuffFigure = "" });
        Assert.Equal(0u, boss.bossElementId);
        Assert.False(boss.bossKernel.activeSelf);

        HurtTo(boss, 0);
        Assert.True(boss.isDead);
        Host.Step();
        // One step after the death no bomb remains.
        Assert.Empty(Object.FindObjectsOfType<World3BossBomb>());
        AssertTheStageEnded();
        // Its fight ends with it: no element is taken again and no bombers come.
        Host.Wait(20f);
        Assert.Equal(0u, boss.bossElementId);
        Assert.Empty(Object.FindObjectsOfType<World3BossBomb>());
    }

    [Fact]
    public void World4BossCastsInItsHpUpPhaseAndTurnsToItsHpDownPhaseBelowHalf()
    {
        World4Boss boss = Boss<World4Boss>(4099, 1.2f, 1.2f);
        Host.Wait(1.6f);
        // After 1.6 s the boss holds an ImmuneBuff-type buff.
        Assert.True(boss.HasBuffType(BuffType.ImmuneBuff));
        Assert.True(Within(8, () => boss.magicBase != null));

        HurtTo(boss, 0.4f);
        Assert.True(Within(30, () => boss.animationManager.currName == "Weak"));
        Assert.True(boss.HasBuffType((BuffType)401));

        // A second enemy is added before the kill; the empty room.enemys after the boss dies shows
        // that its death takes that enemy too.
        map.CreateActor(1001, new Vector2(0.4f, 0.4f), CampType.Enemy, room.roomId);
        Host.Step();
        HurtTo(boss, 0);
        Assert.True(boss.isDead);
        Host.Step();
        Assert.Empty(room.enemys);
        AssertTheStageEnded();
    }

    [Fact]
    public void HiddenBossCastsItsStageSkillsThenBelowItsThresholdCallsHelpAndTheWeather()
    {
        HiddenBoss boss = Boss<HiddenBoss>(9099, 1.2f, 1.2f);
        Assert.True(Within(4, () => boss.magicBase != null));

        HurtTo(boss, 0.4f);
        // Below the threshold two pets appear, and within 6 s the hero is wet, blind or pushed.
        Assert.True(Within(3, () => boss.pets.Count == 2));
        Assert.True(Within(6, () => hero.HasBuffType(BuffType.Wet) || hero.HasBuffType(BuffType.Blind) || hero.rigidbody2d.velocity != Vector2.zero));

        HurtTo(boss, 0);
        Host.Step();
        // After the kill each pet compares equal to null, which is how a destroyed Unity object
        // reads.
        Assert.All(boss.pets, pet => Assert.True(pet == null));
        AssertTheStageEnded();
    }

    [Fact]
    public void HiddenBossKilledInItsSecondStageCallsUpNoWeatherAfterItsDeath()
    {
        HiddenBoss boss = Boss<HiddenBoss>(9099, 1.2f, 1.2f);
        HurtTo(boss, 0.4f);
        HurtTo(boss, 0);
        // Eight seconds after a kill straight after the threshold, none of the weather effects has
        // reached the hero.
        Host.Wait(8);
        Assert.False(hero.HasBuffType(BuffType.Wet) || hero.HasBuffType(BuffType.Blind) || hero.rigidbody2d.velocity != Vector2.zero);
    }

    [Fact]
    public void YetiMadmanAngersAfterAQuarterOfItsHpAndThenSlams()
    {
        YetiMadman boss = Boss<YetiMadman>(1098, 1.2f, 0.65f);
        Assert.True(Within(4, () => boss.magicBase is Skill_Attack));
        Host.Wait(3);
        Assert.Empty(Object.FindObjectsOfType<World1_BossAwayMagic>());

        // At 80% hp the boss is not yet angry; at 70%, past a quarter lost, it is.
        HurtTo(boss, 0.8f);
        Assert.False(boss.isAnger);
        HurtTo(boss, 0.7f);
        Assert.True(boss.isAnger);
        Assert.True(Within(8, () => boss.magicBase is World1_BossAwayMagic));
    }

    [Fact]
    public void VolcanoEruptsTwiceThenSleepsAndWakesAgain()
    {
        Volcano volcano = Boss<Volcano>(1097, 1.2f, 0.6f);
        uint heroHp = hero.actorData.currHp;
        // The Volcano starts immune, erupts a DOT range skill and then a thunderstorm, and goes to
        // sleep.
        Assert.True(volcano.isImmune);
        Assert.True(Within(1, () => volcano.magicBase is Skill_Immediate_Range_DOT));
        Assert.True(Within(3, () => volcano.magicBase is Skill_Immediate_ThunderStorm));
        Assert.True(Within(3, () => volcano.animationManager.currName == AnimationName.Sleep));
        Assert.True(hero.actorData.currHp < heroHp);
        // It is still asleep 12 s later, yet it casts again within 2 s more.
        Host.Wait(12);
        Assert.Equal(AnimationName.Sleep, volcano.animationManager.currName);
        Assert.True(Within(2, () => volcano.magicBase != null));
    }

    [Fact]
    public void ThrowerFiresOnlyTheWayItFacesEveryAttackInterval()
    {
        Thrower thrower = Boss<Thrower>(1096, 0.4f, 0.4f);
        uint heroHp = hero.actorData.currHp;
        Assert.True(thrower.isImmune);
        Assert.True(Within(3, () => hero.actorData.currHp < heroHp));
        heroHp = hero.actorData.currHp;
        // The thrower is at (0.4, 0.4); moved to (0.4, 1.2), the hero goes 6 s unhurt.
        hero.transform.position = new Vector3(0.4f, 1.2f, 0);
        Host.Wait(6);
        Assert.Equal(heroHp, hero.actorData.currHp);
    }

    [Fact]
    public void ShadowShowsItselfOnlyToStabThenHidesAgain()
    {
        Shadow shadow = Boss<Shadow>(1095, 1.2f, 0.9f);
        uint heroHp = hero.actorData.currHp;
        // The shadow starts hidden and immune, shows itself and can be hurt only while it strikes,
        // then hides again within 3 s.
        Assert.True(shadow.isImmune && !shadow.isVisible);
        Assert.True(Within(4, () => shadow.isVisible && !shadow.isImmune));
        Assert.True(Within(2, () => hero.actorData.currHp < heroHp));
        Assert.True(Within(3, () => !shadow.isVisible && shadow.isImmune));
    }
}

/// <summary>
/// Lets Assert.Equal compare two vectors as equal when their distance is within the tolerance.
/// </summary>
internal class Vector2Comparer : IEqualityComparer<Vector2>
{
    private readonly float tolerance;
    public Vector2Comparer(float tolerance) { this.tolerance = tolerance; }
    public bool Equals(Vector2 a, Vector2 b) => Vector2.Distance(a, b) <= tolerance;
    /// <summary>
    /// Every vector hashes to 0, so any hash-based comparison falls through to Equals.
    /// </summary>
    public int GetHashCode(Vector2 v) => 0;
}
