/*
 * Casts skills between bare Actor objects built on a hand-made actor config 9901, all in one
 * MapRoom. Cast wires a magic component to its caster directly. Tests hold or release it with
 * ClearMagic and MagicDestory, and advance time with Host.Wait. They check charge power, hits on
 * the first enemy along a line, repeat firing, and when the caster is freed.
 */
using System.Linq;
using UnityEngine;

public class MagicTests : Frames
{
    private readonly MapRoom room;

    public MagicTests()
    {
        // A fixed seed makes any random rolls repeat from run to run.
        MathUtil.SetSeed(1);
        // Config "9901_1" gives 100 HP and empty lists. Dispose removes it so other tests never
        // see it.
        ActorCFG.items["9901_1"] = new ActorVo { Id = 9901, Level = 1, Type = 2, MaxHp = 100, MoveSpeed = 1, Skills = "", DeadSkill = "", Drop = "", WeaknessAttribute = "", ImmuneAttribute = "", ImmuneBuff = "" };
        room = new MapRoom(RoomType.None);
    }

    public override void Dispose()
    {
        base.Dispose();
        ActorCFG.items.Remove("9901_1");
    }

    private Actor Unit(CampType camp, float x)
    {
        GameObject go = new GameObject("unit");
        // Units sit on the actor layer at y = 0 with a 0.05 radius, so units 0.3 apart never
        // touch.
        go.layer = LayerUtil.LayerToActor();
        go.transform.position = new Vector3(x, 0, 0);
        CircleCollider2D body = go.AddComponent<CircleCollider2D>();
        body.radius = 0.05f;
        Actor actor = go.AddComponent<Actor>();
        // The data keeps a back reference to its actor, and attackDirect points casts along +x.
        actor.actorData = new ActorData(9901, 1);
        actor.actorData.actor = actor;
        actor.campType = camp;
        actor.obstacleCollider = body;
        actor.attackDirect = Vector2.right;
        actor.EnterRoom(room);
        return actor;
    }

    private static SkillLevelVo Skill(CastType castType)
    {
        // Ten base damage, a 5 s flight, a 1 s charge and a 0.5 s repeat interval.
        return new SkillLevelVo { BaseDamage = "10", BulletSpeed = 1, FlyTime = 5, ChargeTime = 1, Interval = 0.5f, SkillValue1 = 1, SkillSubType = (uint)castType, Display = "", Buff = "", BuffFigure = "" };
    }

    /// <summary>What SkillManager.UseMagic does once the skill's prefab is loaded.</summary>
    private static T Cast<T>(Actor caster, SkillLevelVo skillVo) where T : MagicBase
    {
        // The caster is marked as casting and given this magic as current. A later Cast replaces
        // magicBase.
        caster.hasCreateMagic = true;
        T magic = new GameObject(typeof(T).Name).AddComponent<T>();
        caster.magicBase = magic;
        magic.caster = caster;
        magic.skillVo = skillVo;
        magic.position = caster.transform.position;
        return magic;
    }

    [Fact]
    public void ChargedCastPowerGrowsWithHoldTimeUpToFull()
    {
        Actor caster = Unit(CampType.Friend, 0);
        float[] powers = new float[2];
        float[] holds = { 0.5f, 2f };
        for (int i = 0; i < 2; i++)
        {
            Cast<Skill_Cast_Line>(caster, Skill(CastType.LineNormal));
            Host.Step();
            // Holding 0.5 of a 1 s charge gives about 0.5 power, and holding 2 s caps it at 1.
            Host.Wait(holds[i]);
            caster.ClearMagic();
            powers[i] = Object.FindObjectsOfType<Cast_Line_Normal>().Single().addPower;
            // Six seconds outlast the 5 s flight, so the single-instance lookup sees only the new
            // shot next round.
            Host.Wait(6);
        }
        Assert.InRange(powers[0], 0.45f, 0.55f);
        Assert.Equal(1f, powers[1]);
    }

    [Fact]
    public void ProjectileHitsTheFirstEnemyOnItsLineAndPassesFriends()
    {
        Actor caster = Unit(CampType.Friend, 0);
        Actor friend = Unit(CampType.Friend, 0.3f);
        Actor enemy = Unit(CampType.Enemy, 0.6f);
        Actor enemyBehind = Unit(CampType.Enemy, 0.9f);
        GameObject shot = new GameObject("shot");
        // The shot starts at 0.1 and flies right. It passes the friend at 0.3, hits the enemy at
        // 0.6 and is destroyed, so the enemy at 0.9 is untouched.
        shot.transform.position = new Vector3(0.1f, 0, 0);
        shot.AddComponent<Cast_Line_Normal>().SetData(caster, Skill(CastType.LineNormal), Vector2.right, new System.Collections.Generic.Dictionary<string, GameObject>());

        Host.Wait(2);

        Assert.Equal(100u, friend.actorData.currHp);
        Assert.True(enemy.actorData.currHp < 100);
        Assert.Equal(100u, enemyBehind.actorData.currHp);
        Assert.True(shot == null);
    }

    [Fact]
    public void SeriesFiresEveryIntervalWhileHeldAndStopsOnRelease()
    {
        Actor caster = Unit(CampType.Friend, 0);
        Cast<Skill_Cast_Series>(caster, Skill(CastType.LineNormal));

        // At a 0.5 s interval, 1.2 s of holding yields three shots, consistent with firing at 0,
        // 0.5 and 1.0.
        Host.Wait(1.2f);
        Assert.Equal(3, Object.FindObjectsOfType<Cast_Line_Normal>().Length);

        // After release no more shots appear. The three already fired are still within their 5 s
        // flight.
        caster.ClearMagic();
        Host.Wait(1);
        Assert.Equal(3, Object.FindObjectsOfType<Cast_Line_Normal>().Length);
    }

    [Fact]
    public void TheEndOfTheCurrentMagicReleasesTheCasterDurationAfterTheRelease()
    {
        Actor caster = Unit(CampType.Friend, 0);
        SkillLevelVo taunt = Skill(CastType.LineNormal);
        taunt.Duration = 0.5f;
        Skill_Taunt first = Cast<Skill_Taunt>(caster, taunt);
        // The second taunt becomes the caster's current magic.
        Skill_Taunt second = Cast<Skill_Taunt>(caster, taunt);
        Host.Step();

        // Ending the earlier taunt removes it but leaves the caster busy with the second.
        first.MagicDestory();
        Host.Wait(0.6f);
        Assert.True(first == null);
        Assert.True(caster.hasCreateMagic);
        Assert.Same(second, caster.magicBase);

        // The current taunt lingers for its 0.5 s Duration. At 0.4 s it still exists, and by 0.6 s
        // it is gone and the caster is free.
        second.MagicDestory();
        Host.Wait(0.4f);
        Assert.True(second != null);
        Host.Wait(0.2f);
        Assert.True(caster.magicBase == null);
        Assert.False(caster.hasCreateMagic);
    }
}
