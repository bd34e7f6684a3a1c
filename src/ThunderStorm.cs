/*
 * Strikes once, half a second after it starts: every enemy of the caster that is alive, not immune
 * and closer than DamageRange*textSize takes the skill's damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThunderStorm : MagicEffectBase
{
    void Start()
    {
        Invoke("DoDamage", 0.5f);
    }

    private void DoDamage()
    {
        float damageRange = skillVo.DamageRange * MapManager.textSize;
        List<Actor> list = CommonUtil.GetEnemys(caster);
        for (int i = list.Count - 1; i > -1; i--)
        {
            if (list[i].isDead || list[i].isImmune)
            {
                continue;
            }
            if ((list[i].transform.position - transform.position).magnitude < damageRange)
            {
                list[i].ReduceHp(caster, skillVo, Vector2.zero, 0);
            }
        }
    }
}
