using UnityEngine;

/// <summary>
/// A skill aimed at a designated target, the caster's current one. target follows it while the
/// magic lives; the caster's attack event strikes it through ExecuteAttack.
/// </summary>
public class Skill_Appoint_Base : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        target = caster.targetObject;
        caster.executeAttack = ExecuteAttack;
        caster.animationManager.Play(AnimationName.Skill_Attack1);
    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        target = caster.targetObject;
    }

    protected virtual void ExecuteAttack()
    {
        if (isLoadAllAssets && target != null && !target.isDead)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                Destroy(Instantiate(magicRes["HitEffect"], target.transform.position, Quaternion.identity), 2f);
            }
            target.ReduceHp(caster, skillVo, (target.currPos - caster.currPos).normalized);
        }
        Destroy(gameObject);
    }
}
