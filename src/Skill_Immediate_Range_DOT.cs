/*
 * Deals area damage around the caster once per skillVo.Interval for as long as this magic object
 * lives. StartMagic attaches the main effect to the caster and, for AI casters only, schedules
 * destruction after Duration. UpdateMagic's timer then drives DoDamage, and OnDestroy removes the
 * attached effect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 范围即时DOT
/// </summary>
public class Skill_Immediate_Range_DOT : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();

        if (magicRes.ContainsKey("MainEffect"))
        {
            // Parented to the caster rather than to this object, so it follows the caster and has
            // to be destroyed explicitly in OnDestroy.
            mainEffect = GameObject.Instantiate(magicRes["MainEffect"], caster.transform);
        }
        if (caster.isAI) Destroy(gameObject, skillVo.Duration);
    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();

        if (Time.time > damageTime)
        {
            // The next tick is scheduled before damage is dealt, so ticks stay exactly Interval
            // apart.
            damageTime = Time.time + skillVo.Interval;
            DoDamage();
        }
    }

    protected void DoDamage()
    {
        // 伤害
        List<Actor> list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = 0; i < list.Count; i++)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                // Each hit effect removes itself after 2 seconds.
                GameObject.Destroy(GameObject.Instantiate(magicRes["HitEffect"], list[i].transform.position, Quaternion.identity), 2);
            }

            list[i].ReduceHp(caster, skillVo, Vector2.zero, 0);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GameObject.Destroy(mainEffect);
    }
}
