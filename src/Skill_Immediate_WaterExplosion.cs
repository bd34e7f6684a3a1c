/*
 * Deals one burst of damage to the actors within DamageRange of the caster, then destroys the
 * magic object in the same call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 即时魔法 - 冰爆
/// </summary>
public class Skill_Immediate_WaterExplosion : MagicBase
{
    protected override void StartMagic ()
    {
		base.StartMagic();

        if (magicRes.ContainsKey("MainEffect"))
        {
            GameObject.Destroy(GameObject.Instantiate(magicRes["MainEffect"], caster.currPos, Quaternion.identity), 2);
        }
        List<Actor> list = CommonUtil.DamageList(caster, skillVo, caster.currPos, skillVo.DamageRange * MapManager.textSize);
        for (int j = 0; j < list.Count; j++)
        {
            // Each target gets the normalised direction from the caster toward it, so the
            // direction passed to ReduceHp points outward.
            list[j].ReduceHp(caster, skillVo, (Vector2)(list[j].transform.position - caster.currPos).normalized, 0);
        }
        GameObject.Destroy(this.gameObject);
    }
}
