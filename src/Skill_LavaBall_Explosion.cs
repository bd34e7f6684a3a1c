/*
 * Plays the attack animation and immediately damages the actors within DamageRange of the caster
 * with an outward direction, then destroys itself in the same call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 即时魔法 - 熔岩爆炸
/// </summary>
public class Skill_LavaBall_Explosion : MagicBase
{
    protected override void StartMagic ()
    {
		base.StartMagic();
        caster.animationManager.Play(AnimationName.Skill_Attack1);
        DoDamage();
        GameObject.Destroy(this.gameObject);
    }

    private void DoDamage()
    {
        if (magicRes.ContainsKey("MainEffect"))
        {
            // Parented to the caster so the effect moves with it, and removed after 0.5 seconds.
            GameObject.Destroy(GameObject.Instantiate(magicRes["MainEffect"], caster.transform), 0.5f);
        }
        List<Actor> list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int j = list.Count - 1; j > -1; j--)
        {
            list[j].ReduceHp(caster, skillVo, (list[j].transform.position - caster.transform.position).normalized, 0);
        }
    }
}
