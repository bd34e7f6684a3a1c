/*
 * Once SetData hands over the skill data, this effect shows its optional main visual as a child
 * and schedules its own removal. While alive, Update hits every actor CommonUtil.DamageList
 * returns around its position, once per Interval, each hit also spawning an optional short-lived
 * visual.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dark halo over a corpse. For Duration it hits everything damageable within DamageRange every
/// Interval.
/// </summary>
public class DarkHalo : MagicEffectBase
{
    private float damageTime;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        if (magicRes.ContainsKey("MainEffect"))
        {
            Instantiate(magicRes["MainEffect"], transform);
        }
        // The delayed Destroy ends the halo, and the child visual with it, after Duration seconds;
        // until then Update keeps hitting.
        Destroy(gameObject, skillVo.Duration);
    }

    private void Update()
    {
        // damageTime starts at 0, so the first hit lands on the first Update. Later hits come
        // every Interval seconds of scaled time; for example, a hit at time 5 with Interval 0.5
        // sets the next one for after 5.5.
        if (Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;
            List<Actor> list = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.DamageRange * MapManager.textSize);
            for (int i = list.Count - 1; i > -1; i--)
            {
                if (magicRes.ContainsKey("HitEffect"))
                {
                    // Each hit visual removes itself after 2 seconds, whether or not the halo is
                    // still alive.
                    Destroy(Instantiate(magicRes["HitEffect"], list[i].transform.position, Quaternion.identity), 2);
                }
                list[i].ReduceHp(caster, skillVo, Vector2.zero, addPower);
            }
        }
    }
}
