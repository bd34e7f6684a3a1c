/*
 * Centres itself on the caster. For AI casters it plays the "Earthquake" animation at once, adds
 * the skill's buff to each actor in the default damage list, shows a two-second main effect and
 * destroys itself. ExecuteAttack and DoDamage are virtual, so subclasses can replace the effect
 * step or what happens to each hit actor.
 */
using System.Collections.Generic;
using UnityEngine;
using static SkillCFG;

public class Skill_World4Boss_Earthquake : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        transform.position = caster.transform.position;
        if (caster.isAI)
        {
            Attack();
        }
    }

    void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
        }
        else
        {
            caster.animationManager.Play("Earthquake");
            ExecuteAttack();
        }
    }

    protected virtual void ExecuteAttack()
    {
        // If assets are not loaded it returns before Destroy, so the skill object stays alive.
        if (!isLoadAllAssets)
        {
            return;
        }
        DoDamage();
        if (magicRes.ContainsKey("MainEffect"))
        {
            GameObject magicEffect = Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity);
            Destroy(magicEffect, 2);
        }
        Destroy(gameObject);
    }
     protected virtual void DoDamage()
     {
        // This uses the DamageList overload that takes only the caster and the skill. Hit actors
        // get a buff and no direct damage.
        List<Actor> damageList = CommonUtil.DamageList(caster, skillVo);
        for (int i = 0; i < damageList.Count; i++)
        {
            damageList[i].AddBuff(caster, skillVo);
        }
     }
}
