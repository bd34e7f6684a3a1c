/// <summary>
/// Straight bullet whose trigger radius is raised to 0.12 from Cast_Base's 0.05. Cast_Line_Dizzy
/// below adds a chance-based buff after each direct hit.
/// </summary>
public class Cast_Line_Big : Cast_Base
{
    public override void SetData(Actor caster_, SkillLevelVo skillVo_, UnityEngine.Vector2 direct_, System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        collider2.radius = 0.12f;
    }
}

/// <summary>
/// 眩晕
/// </summary>
public class Cast_Line_Dizzy : Cast_Line_Normal
{
    protected override void TargetDamage(Actor actorObject)
    {
        base.TargetDamage(actorObject);
        // A roll between 0 and 10000 that exceeds SkillValue3 adds the buff whose id is
        // SkillValue4, and it goes to the caster rather than the target.
        if (MathUtil.Range(0, 10000, MathRandomEnum.Magic) > skillVo.SkillValue3)
        {
            caster.AddBuff(caster, ((uint)skillVo.SkillValue4).ToString(), "100");
        }
    }
}
