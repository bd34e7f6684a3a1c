/*
 * Spawns monsters by id in the base class's room and runs simulated frames until each behaviour
 * shows on the hero, the monster or the room. Spawn creates a monster through MapManager and
 * returns the newest unit with that id. Within polls a condition frame by frame, stepping the host
 * and then dispatching events each frame, and reports whether it came true in time. Tests read hp,
 * buffs, speed, immunity and the current magic (magicBase), and call the base class's HurtTo and
 * Host.Wait.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The monsters of world 1's rooms from their ActorCFG rows, prefabs and skills in data/, in a 12 x 10 room (grid x, y at
/// world 0.2 x, 0.2 y) with the hero as GameData.myself at (1.2, 0.4); the events dispatched each frame as the game does.
/// </summary>
public class MonsterTests : RoomFrames
{
    /// <summary>
    /// The tests use a Normal room in a Level scene.
    /// </summary>
    public MonsterTests() : base(RoomType.Normal, SceneType.Level)
    {
    }

    /// <summary>The monster as MapManager creates it from its ActorCFG row and prefab.</summary>
    private Actor Spawn(uint id, float x, float y, CampType camp = CampType.Enemy)
    {
        // Steps one frame after creation, then returns the last unit in room.allUnits with that
        // id. A second spawn of the same id, as in the mimic test, therefore returns the new one.
        map.CreateActor(id, new Vector2(x, y), camp, room.roomId);
        Host.Step();
        return room.allUnits.Last(o => o.actorData.cfgVo.Id == id);
    }

    /// <summary>
    /// Checks before each frame, so a condition that is already true costs no frames. Otherwise it
    /// runs up to seconds × 60 frames, about 30 for Within(0.5f, …), with one last check after the
    /// final frame.
    /// </summary>
    private static bool Within(float seconds, System.Func<bool> condition)
    {
        for (float t = 0; t < seconds; t += 1 / 60f)
        {
            if (condition()) return true;
            Host.Step();
            EventSystem.Update();
        }
        return condition();
    }


    /// <summary>Each monster's AI casts its skill through the magic prefab, whose hit reaches the hero by the attack event.</summary>
    [Theory]
    [InlineData(1011u, "Skill_Shoot")]
    [InlineData(1012u, "Skill_Battery_Cast")]
    [InlineData(1013u, "Skill_Bump2", 0.8f)]
    [InlineData(1014u, "Skill_JumpPush")]
    [InlineData(1016u, "Skill_LavaBall_Explosion")]
    [InlineData(1017u, "Skill_Burst")]
    [InlineData(1018u, "Skill_Lizard_Jump")]
    [InlineData(1018u, "Skill_LizardBoom")]
    [InlineData(1019u, "Skill_Immediate_RotateBall")]
    [InlineData(1023u, "Skill_Bump3")]
    [InlineData(1024u, "Skill_JumpPush_FemaleStud")]
    [InlineData(1031u, "Skill_ItemSelfExplosion")]
    public void EachMonsterCastsItsSkillAndItsHitLandsOnTheHero(uint id, string skill, float x = 1.2f)
    {
        // Monsters sit at y 0.8 and at the hero's x of 1.2, except 1013 at 0.8. The named skill
        // must become the current magic within 12 s, and the hero must then lose hp within 6 s.
        Actor monster = Spawn(id, x, 0.8f);
        uint heroHp = hero.actorData.currHp;
        Assert.True(Within(12, () => monster.magicBase?.GetType().Name == skill));
        Assert.True(Within(6, () => hero.actorData.currHp < heroHp));
    }

    /// <summary>The elementals' own skill starts at their birth and follows them: it hurts the hero in reach and heals them.</summary>
    [Theory]
    [InlineData(1029u)]
    [InlineData(1030u)]
    public void AnElementalsBirthSkillHurtsTheHeroNearItAndHealsIt(uint id)
    {
        Actor ele = Spawn(id, 1.3f, 0.4f);
        // With the AI removed, only the birth skill can act. Within 3 s the hero loses hp and the
        // elemental gains it, with no magic cast.
        Object.Destroy(ele.GetComponent<AIBase>());
        HurtTo(ele, 0.5f);
        uint heroHp = hero.actorData.currHp, hp = ele.actorData.currHp;
        Assert.True(Within(3, () => hero.actorData.currHp < heroHp && ele.actorData.currHp > hp));
        Assert.Null(ele.magicBase);
    }

    [Fact]
    public void TheGiantsStampSlowsTheHeroInItUntilItEnds()
    {
        // Speed drops below 1 within 15 s and returns to exactly 1 within 4 s after that.
        Actor giant = Spawn(1014, 1.2f, 0.7f);
        Assert.True(Within(15, () => hero.speed < 1));
        Assert.True(Within(4, () => hero.speed == 1));
    }

    [Fact]
    public void TheDemonCallsImpsThatHealItAtTheirDeathAndItsOwnDeathCallsTwoMore()
    {
        Actor demon = Spawn(1022, 1.2f, 0.8f);
        Assert.True(Within(10, () => demon.pets.Count == 1));
        Actor imp = demon.pets[0];
        Assert.Equal(1021u, imp.actorData.cfgVo.Id);
        HurtTo(demon, 0.5f);
        uint hp = demon.actorData.currHp;
        imp.ReduceHp(100000u);
        Host.Step();
        // The imp's death raises the half-hurt demon by exactly 10 hp within one frame.
        Assert.Equal(hp + 10, demon.actorData.currHp);

        // Imps are counted before the demon's death, so the two new ones are measured against any
        // already in the room.
        int imps = room.enemys.Count(o => o.actorData.cfgVo.Id == 1021);
        demon.ReduceHp(100000u);
        Host.Wait(0.1f);
        Assert.Equal(imps + 2, room.enemys.Count(o => o.actorData.cfgVo.Id == 1021));
    }

    [Fact]
    public void TheDemonsRangeHealRaisesItsOwnHpAndLeavesTheHerosAsItWas()
    {
        Actor demon = Spawn(1022, 1.2f, 0.7f);
        HurtTo(demon, 0.2f);
        // Both are hurt first. The heal must raise only the demon, and once the skill ends the
        // hero's hp is still as before.
        hero.ReduceHp(20u);
        uint heroHp = hero.actorData.currHp, hp = demon.actorData.currHp;
        Assert.True(Within(10, () => demon.magicBase is Skill_Immediate_Range_Health));
        Assert.True(Within(3, () => demon.actorData.currHp > hp && hero.actorData.currHp == heroHp));
        Assert.True(Within(3, () => demon.magicBase == null));
        Assert.Equal(heroHp, hero.actorData.currHp);
    }

    [Fact]
    public void TheShieldbearerSpursTheGoblinsUntilItsDeath()
    {
        Actor goblin = Spawn(1002, 2, 1.6f);
        Actor shields = Spawn(1015, 1.6f, 1.2f);
        // The goblin gains buff 40101 within 15 s and the shieldbearer does not. 0.1 s after the
        // shieldbearer's death the goblin has lost it.
        Assert.True(Within(15, () => goblin.buffList.ContainsKey(40101)));
        Assert.False(shields.buffList.ContainsKey(40101));
        shields.ReduceHp(100000u);
        Host.Wait(0.1f);
        Assert.False(goblin.buffList.ContainsKey(40101));
    }

    [Fact]
    public void TheMimicWakesWhenTheHeroIsNearThenRunsAndVanishes()
    {
        Actor mimic = Spawn(1020, 2.2f, 1.8f);
        Host.Wait(2);
        Assert.True(mimic.isImmune);
        // The first mimic sleeps immune. The hero then moves near it to (1.6,1.2), while a second
        // mimic is spawned far off at (0.2,0.2).
        hero.transform.position = new Vector3(1.6f, 1.2f, 0);
        Actor sleeper = Spawn(1020, 0.2f, 0.2f);
        // The near mimic wakes within 0.5 s and is still an enemy 5.5 s later. It is then
        // destroyed and removed within 2 s, while the far one stays immune.
        Assert.True(Within(0.5f, () => !mimic.isImmune));
        Host.Wait(5.5f);
        Assert.Contains(mimic, room.enemys);
        Assert.True(Within(2, () => mimic == null));
        Assert.DoesNotContain(mimic, room.enemys);
        Assert.True(sleeper != null && sleeper.isImmune);
    }

    [Fact]
    public void TheOnionKnightDodgesAHitImmuneUntilAWall()
    {
        // Each row is x, y, width, height. Together they make four layer-10 walls around
        // (1.2,1.2), 0.4 away above, below, left and right.
        foreach (float[] side in new[] { new[] { 1.2f, 1.6f, 1, 0.1f }, new[] { 1.2f, 0.8f, 1, 0.1f }, new[] { 0.8f, 1.2f, 0.1f, 1 }, new[] { 1.6f, 1.2f, 0.1f, 1 } })
        {
            GameObject wall = new GameObject("wall");
            wall.layer = 10;
            wall.transform.position = new Vector3(side[0], side[1], 0);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(side[2], side[3]);
        }
        Actor knight = Spawn(1023, 1.2f, 1.2f);
        Host.Wait(1.1f);
        // After 1.1 s, hurting the knight to 90% makes it immune within 0.5 s through Skill_Avoid.
        // When that ends, within 3 s, the immunity is gone.
        HurtTo(knight, 0.9f);
        Assert.True(Within(0.5f, () => knight.isImmune));
        Assert.IsType<Skill_Avoid>(knight.magicBase);
        Assert.True(Within(3, () => knight.magicBase == null));
        Assert.False(knight.isImmune);
    }

    [Fact]
    public void TheTauntDummyItemPlacesAFriendThatTurnsTheMonstersOnIt()
    {
        Actor goblin = Spawn(1002, 2.4f, 0.4f);
        NetProxy.shortInfo.ItemId = 30012;
        NetProxy.shortInfo.ItemNum = 1;
        // The hero carries one 30012, and using it puts a Friend-side Dummy in the room within 1
        // s.
        Assert.True(ItemUtil.UseItem(30012));
        Assert.True(Within(1, () => room.allUnits.Any(o => o is Dummy)));
        Actor dummy = room.allUnits.Single(o => o is Dummy);
        Assert.Equal(CampType.Friend, dummy.campType);
        // Moved next to the goblin, the hero becomes its target within 1.1 s, then the dummy takes
        // over within 3 s.
        hero.transform.position = new Vector3(2.2f, 0.4f, 0);
        Assert.True(Within(1.1f, () => goblin.targetObject == hero));
        Assert.True(Within(3, () => goblin.targetObject == dummy));
    }

    [Theory]
    [InlineData(1026u, "Skill_Blow_Anger")]
    [InlineData(1027u, "Skill_Electric_Anger")]
    public void AnAngeredYetiCastsItsAngerSkill(uint id, string skill)
    {
        Actor yeti = Spawn(id, 1.2f, 0.8f);
        // At 70% hp the yeti is angered at once. It casts the anger skill within 8 s, and the hero
        // loses hp within 3 s after that.
        HurtTo(yeti, 0.7f);
        Assert.True(yeti.isAnger);
        uint heroHp = hero.actorData.currHp;
        Assert.True(Within(8, () => yeti.magicBase?.GetType().Name == skill));
        Assert.True(Within(3, () => hero.actorData.currHp < heroHp));
    }

    [Fact]
    public void TheYoungYetiWakesADarkHaloOverACorpseAndGrowsHealingFlowers()
    {
        Actor slime = Spawn(1001, 1.2f, 0.5f);
        // A slime with its AI removed is killed before the yeti arrives.
        Object.Destroy(slime.GetComponent<AIBase>());
        slime.ReduceHp(100000u);
        Actor yeti = Spawn(1025, 1.6f, 0.8f);
        uint heroHp = hero.actorData.currHp;
        Assert.True(Within(15, () => Object.FindObjectsOfType<DarkHalo>().Length == 1));
        Assert.True(Within(2, () => hero.actorData.currHp < heroHp));
        HurtTo(yeti, 0.5f);
        uint hp = yeti.actorData.currHp;
        Assert.True(Within(15, () => yeti.actorData.currHp > hp));
    }

    [Fact]
    public void TheCageRoomsIceBombBlastsTheUnitsNearAfterItBreaks()
    {
        IceBomb bomb = null;
        // The bomb at (1.4,0.4) is 0.2 from the hero, while the goblin at (2.4,1.6) is far off.
        Singleton<ResourceManager>.Instance.LoadMapItem("IceBomb", prefab => bomb = Object.Instantiate(prefab, new Vector3(1.4f, 0.4f, 0), Quaternion.identity).GetComponent<IceBomb>());
        Actor far = Spawn(1002, 2.4f, 1.6f);
        Host.Step();
        uint heroHp = hero.actorData.currHp;
        bomb.Break();
        // Nothing happens for 1.9 s after Break. By 2.1 s the hero has lost 20 hp and is Frozen,
        // and the far goblin is still at full hp.
        Host.Wait(1.9f);
        Assert.Equal(heroHp, hero.actorData.currHp);
        Host.Wait(0.2f);
        Assert.Equal(heroHp - 20, hero.actorData.currHp);
        Assert.True(hero.HasBuffType(BuffType.Frozen));
        Assert.Equal(far.actorData.maxHp, far.actorData.currHp);
    }
}
