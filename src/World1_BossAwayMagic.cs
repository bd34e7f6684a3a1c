/*
 * Centres itself on the caster, attaches the main effect as a child and damages every actor within
 * DamageRange tiles once, pushing each away from the centre. AI casters destroy it after Duration.
 */
using System.Collections.Generic;
using UnityEngine;

public class World1_BossAwayMagic : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        transform.position = caster.transform.position;
        Instantiate(magicRes["MainEffect"], transform);
        DoDamage();
        if (caster.isAI) Destroy(gameObject, skillVo.Duration);
    }

    private void DoDamage()
    {
        List<Actor> list = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = list.Count - 1; i > -1; i--)
        {
            // An actor standing exactly at the centre gets a zero push direction, because
            // normalizing a zero vector gives zero.
            list[i].ReduceHp(caster, skillVo, (list[i].transform.position - transform.position).normalized);
        }
    }
}
