/*
 * Heals living friendly units near the caster once per skillVo.Interval. The object is placed on
 * the caster only at start, so the healing area stays where the skill was cast. AI casters destroy
 * it after Duration.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 范围回血
/// </summary>
public class Skill_Immediate_Range_Health : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();

        // Set once, so later ticks measure distance from the cast point and not from where the
        // caster has moved.
        transform.position = caster.transform.position;
        GameObject.Instantiate(magicRes["MainEffect"], transform);
        if (caster.isAI) Destroy(gameObject, skillVo.Duration);
    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();

        // 计算伤害
        if (Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;
            DoDamage();
        }
    }

    protected void DoDamage()
    {
        // The caster's living side within range, the caster included
        List<Actor> list = caster.mapRoom.allUnits.Where(o => !o.isDead && CommonUtil.IsFriend(caster, o) && Vector2.Distance(transform.position, o.transform.position) <= skillVo.DamageRange * MapManager.textSize).ToList();
        for (int i = list.Count - 1; i > -1; i--)
        {
            // 增幅血量
            list[i].AddHp((uint)(skillVo.AddHp * (float)caster.actorData.maxHp));
        }
    }
}
