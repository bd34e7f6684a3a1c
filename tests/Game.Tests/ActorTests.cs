/*
 * Checks actors against ActorCFG rows written in memory: damage scaled by an element's weakness,
 * immunity, death bookkeeping, buffs that expire, hp capped at its maximum, and a player's energy
 * paid for a cast. The constructor fixes the random seed and builds one normal room that every
 * spawned actor enters. Row must run before Spawn for the same id, since Spawn's ActorData(id, 1)
 * is given the id and level under which Row stored the row.
 */
using System.Linq;
using UnityEngine;

public class ActorTests : Frames
{
    private readonly MapRoom room;

    public ActorTests()
    {
        // A fixed seed makes every random roll repeat from run to run.
        MathUtil.SetSeed(1);
        room = new MapRoom(RoomType.Normal);
    }

    private static ActorVo Row(uint id, uint type = 0, string skills = "")
    {
        // All list-like fields are empty strings, and MaxHp 100 means every hp figure in these
        // tests starts from 100.
        ActorVo vo = new ActorVo { Id = id, Level = 1, Type = type, Skills = skills, DeadSkill = "", Drop = "", WeaknessAttribute = "", ImmuneAttribute = "", ImmuneBuff = "", MaxHp = 100, MoveSpeed = 1 };
        // The key is the id plus "_1", level 1, which is the level Spawn passes to ActorData.
        ActorCFG.items[id + "_1"] = vo;
        return vo;
    }

    private T Spawn<T>(uint id, CampType camp) where T : Actor
    {
        GameObject go = new GameObject("actor" + id);
        // AnimationManager is added before T, so it is already on the object when the actor
        // component is added.
        go.AddComponent<AnimationManager>();
        T actor = go.AddComponent<T>();
        actor.actorData = new ActorData(id, 1);
        actor.campType = camp;
        actor.EnterRoom(room);
        return actor;
    }

    [Fact]
    public void SkillHitTakesBaseDamageByElementAndKillsAtZero()
    {
        ActorVo vo = Row(9101);
        vo.WeaknessAttribute = "2";
        vo.ImmuneAttribute = "5";
        AttributeConflictCFG.items["1_1_2"] = new AttributeConflictVo { Atribute1 = 1, Type = 1, Atribute2 = 2, DamageBonus = 2 };
        Row(9102);
        Monster monster = Spawn<Monster>(9101, CampType.Enemy);
        Monster caster = Spawn<Monster>(9102, CampType.Friend);

        // Element 1 against weakness 2 matches conflict row "1_1_2", whose DamageBonus of 2
        // doubles the base 10: 100 − 20 = 80.
        monster.ReduceHp(caster, new SkillLevelVo { BaseDamage = "10", MianElement = 1, Buff = "", BuffFigure = "" });
        Assert.Equal(80u, monster.actorData.currHp);
        // Element 5 is in ImmuneAttribute, so 50 base damage takes nothing.
        monster.ReduceHp(caster, new SkillLevelVo { BaseDamage = "50", MianElement = 5, Buff = "", BuffFigure = "" });
        Assert.Equal(80u, monster.actorData.currHp);

        // 100 damage against 80 hp stops at 0 rather than wrapping the unsigned value; the death
        // removes the monster from room.enemys, lists it in allDeadUnits and counts one kill for
        // id 9101.
        monster.ReduceHp(caster, new SkillLevelVo { BaseDamage = "100", MianElement = 3, Buff = "", BuffFigure = "" });
        Assert.True(monster.isDead);
        Assert.Equal(0u, monster.actorData.currHp);
        Assert.DoesNotContain(monster, room.enemys);
        Assert.Contains(monster, room.allDeadUnits);
        Assert.Equal(1u, NetProxy.shortInfo.MonsterKillsLevel.Single(k => k.ActorId == 9101).KillNum);
    }

    [Fact]
    public void BuffLocksAndSlowsUntilItsDurationEnds()
    {
        Row(9103);
        BuffCFG.items["9101"] = new BuffVo { Id = 9101, Type = (uint)BuffType.Frozen, Duration = 1 };
        BuffCFG.items["9102"] = new BuffVo { Id = 9102, Type = (uint)BuffType.ReduceSpeed, Duration = 1, ParamValue1 = 0.5f };
        Monster monster = Spawn<Monster>(9103, CampType.Enemy);

        // Ids and figures are "|"-separated pairs; Frozen locks the monster and ReduceSpeed's 0.5
        // halves MoveSpeed 1.
        monster.AddBuff(null, "9101|9102", "0|0");
        Assert.True(monster.isLock && monster.HasBuffType(BuffType.Frozen));
        Assert.Equal(0.5f, monster.speed);

        // Seventy steps run past the one-second Duration of both buffs.
        for (int i = 0; i < 70; i++) Host.Step();
        Assert.False(monster.isLock || monster.isFrozen);
        Assert.Equal(1f, monster.speed);
        Assert.Empty(monster.buffList);
    }

    [Fact]
    public void AddHpStopsAtMaxHp()
    {
        Row(9104);
        Monster monster = Spawn<Monster>(9104, CampType.Enemy);
        // The bare uint overload takes raw damage: 100 − 30 = 70, and the following AddHp(50)
        // stops at MaxHp 100.
        monster.ReduceHp(30u);
        Assert.Equal(70u, monster.actorData.currHp);
        monster.AddHp(50);
        Assert.Equal(100u, monster.actorData.currHp);
    }

    [Fact]
    public void PlayerPaysTheSkillsEnergyStepsOrCannotCast()
    {
        // SpEnergy lists the energy steps; SpCost 2 means a cast pays the first two, 30 + 30.
        PlayerCFG.items["9105_1"] = new PlayerVo { SpEnergy = "30,30,40" };
        SkillLevelCFG.items["9105_1"] = new SkillLevelVo { Id = 9105, Level = 1, ResName = "ActorTestsCast", SpCost = 2, BaseDamage = "0" };
        Row(9105, 1, "9105_1");
        // The skill's ResName prefab is given a MagicBase so the cast has a magic to create.
        Singleton<ResourceManager>.Instance.LoadMagic("ActorTestsCast", prefab => prefab.AddComponent<MagicBase>());
        Player player = Spawn<Player>(9105, CampType.Friend);
        player.uid = NetProxy.userId;
        player.Register();
        Host.Step();
        Assert.Equal(100u, player.actorData.currSpValue);

        // A full 100 minus 60 leaves 40, and a magic is created.
        player.AttackState(true);
        Assert.Equal(40u, player.actorData.currSpValue);
        Assert.True(player.hasCreateMagic);
        player.AttackState(false);

        // 40 is below the 60 the cast needs, so nothing is paid and no magic is made.
        player.AttackState(true);
        Assert.Equal(40u, player.actorData.currSpValue);
        Assert.False(player.hasCreateMagic);
    }
}
