/// <summary>
/// Holds the animation names passed to calls such as actor.animationManager.Play, each value
/// spelled exactly like its field. They cover states like Run, Death and Disappear, attack phases
/// split into Ready, Hold and Loop variants, and hero attacks split into Move and Stand forms.
/// </summary>
public class AnimationName 
{
    /// <summary>
    /// These are static fields rather than const, so any code can reassign them at runtime and
    /// every later Play call would use the new name. They also cannot serve as switch case labels.
    /// </summary>
    public static string Run = "Run";

    public static string Idle = "Idle";

    public static string Death = "Death";

    public static string Up = "Up";

    public static string Grow = "Grow";

    public static string Jump = "Jump";

    public static string Pull = "Pull";

    public static string Roar = "Roar";

    public static string Avoid = "Avoid";

    public static string Dizzy = "Dizzy";

    public static string Learn = "Learn";

    public static string Sleep = "Sleep";

    public static string Awake = "Awake";

    public static string Alive = "Alive";

    public static string Broken = "Broken";

    public static string Revive = "Revive";

    public static string CastUp = "CastUp";

    public static string CastDown = "CastDown";

    public static string QuickRun = "QuickRun";

    public static string Disappear = "Disappear";

    public static string DeathExplosion = "DeathExplosion";

    public static string Rise = "Rise";

    /// <summary>
    /// The Normal, Skill and Skill_Loop attack names pair each numbered attack with a _Ready name,
    /// and only Skill_Attack1 also has a _Hold name.
    /// </summary>
    public static string Normal_Attack1 = "Normal_Attack1";

    public static string Normal_Attack1_Ready = "Normal_Attack1_Ready";

    public static string Normal_Attack2 = "Normal_Attack2";

    public static string Normal_Attack2_Ready = "Normal_Attack2_Ready";

    public static string Skill_Attack1 = "Skill_Attack1";

    public static string Skill_Attack1_Hold = "Skill_Attack1_Hold";

    public static string Skill_Attack1_Ready = "Skill_Attack1_Ready";

    public static string Skill_Attack2 = "Skill_Attack2";

    public static string Skill_Attack2_Ready = "Skill_Attack2_Ready";

    public static string Skill_Loop_Attack1 = "Skill_Loop_Attack1";

    public static string Skill_Loop_Attack1_Ready = "Skill_Loop_Attack1_Ready";

    public static string Skill_Loop_Attack2 = "Skill_Loop_Attack2";

    public static string Skill_Loop_Attack2_Ready = "Skill_Loop_Attack2_Ready";

    /// <summary>
    /// These attack names use no underscore, so Attack1Ready and Normal_Attack1_Ready are distinct
    /// strings and not interchangeable.
    /// </summary>
    public static string AttackReady = "AttackReady";

    public static string Attack1 = "Attack1";

    public static string Attack1Ready = "Attack1Ready";

    public static string Attack2 = "Attack2";

    public static string Attack2Ready = "Attack2Ready";

    public static string RotatingAttack = "RotatingAttack";

    public static string RotatingAttackReady = "RotatingAttackReady";

    public static string HeroSkillAttackMove = "HeroSkillAttackMove";

    public static string HeroSkillAttackStand = "HeroSkillAttackStand";

    public static string HeroShootAttackMove = "HeroShootAttackMove";

    public static string HeroShootAttackStand = "HeroShootAttackStand";

    public static string HeroAssaultAttackMove = "HeroAssaultAttackMove";

    public static string HeroAssaultAttackStand = "HeroAssaultAttackStand";


}
