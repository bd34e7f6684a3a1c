/*
 * Damages the struck actor and every damageable actor around it, then heals the caster by a share
 * of the total HP they lost.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 线性法术-爆风
/// </summary>
public class Skill_Line_Explosion : Skill_Line
{
    protected override void DoDamage(Actor actorObject, Vector2 dir)
    {
        // HP is summed before and after the hits. For example, target 100→70 and a neighbour 50→40
        // give 150 − 110 = 40 lost, which heals 40 × SkillValue1.
        uint targetActorHp = actorObject.actorData.currHp;

        uint otherActorHp = 0;

        if (magicRes.ContainsKey("SubEffect"))
        {
            Destroy(GameObject.Instantiate(magicRes["SubEffect"], actorObject.currPos, Quaternion.identity), 2f);
        }
        // The knockback direction is zero until more than 2 seconds have passed since passTime.
        actorObject.ReduceHp(caster, skillVo, Time.time - passTime > 2f ? dir : Vector2.zero);

        otherActorHp = actorObject.actorData.currHp;

        //DamageRange范围内的其他角色
        List<Actor> actorList = CommonUtil.DamageList(caster, skillVo, actorObject.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = 0; i < actorList.Count; i++)
        {
            if (actorList[i] != actorObject)
            {
                targetActorHp += actorList[i].actorData.currHp;
                actorList[i].ReduceHp(caster, skillVo, (actorList[i].transform.position - actorObject.transform.position).normalized);
                otherActorHp += actorList[i].actorData.currHp;
            }
        }

        //吸取的血量 = (目标角色掉血 + 其他角色掉血)*吸血加成
        caster.AddHp((uint)((targetActorHp - otherActorHp) * skillVo.SkillValue1));

    }
}
