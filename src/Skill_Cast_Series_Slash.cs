/*
 * Fires the series shot as the base does, then plays Skill_Attack1 on the caster.
 */
using UnityEngine;

public class Skill_Cast_Series_Slash : Skill_Cast_Series
{
    protected override void ExecuteAttack()
    {
        base.ExecuteAttack();
        caster.animationManager.Play(AnimationName.Skill_Attack1);
    }
}
