/*
 * Centres a storm on the caster and, once isReady is set, strikes SkillValue1 random points within
 * ShotRange every Interval. Each strike damages the actors within DamageRange of its own point.
 * ExecuteAttack runs inside StartMagic and sets isReady, so damage ticks start on the first
 * update. The object is destroyed after Duration for every kind of caster.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///即时 - 雷暴
/// </summary>
public class Skill_Immediate_ThunderStorm : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();

        ExecuteAttack();
        GameObject.Destroy(gameObject, skillVo.Duration);
    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        // 计算伤害
        if (isReady && Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;
            DoDamage();
        }
    }

    protected void ExecuteAttack()
    {
        isReady = true;
        // Placed once, so the storm stays at the cast point and does not follow the caster.
        transform.position = caster.transform.position;
        if (magicRes.ContainsKey("MainEffect"))
        {
            GameObject.Instantiate(magicRes["MainEffect"], transform);
        }
    }

    protected void DoDamage()
    {
        for (int i = 0; i < skillVo.SkillValue1; i++)
        {
            // Each strike draws its own random point, so strikes within one tick can overlap and
            // hit the same actor more than once.
            Vector3 pos = MapManager.FindPosByRange(transform.position, skillVo.ShotRange * MapManager.textSize, 0, MathUtil.GetRand(MathRandomEnum.Magic));
            if (magicRes.ContainsKey("SubEffect"))
            {
                // Strike and hit effects are placed in the world and each removes itself after 2
                // seconds.
                GameObject.Destroy(GameObject.Instantiate(magicRes["SubEffect"], pos, Quaternion.identity), 2);
            }

            List<Actor> list = CommonUtil.DamageList(caster, skillVo, pos, skillVo.DamageRange * MapManager.textSize);
            for (int j = list.Count - 1; j > -1; j--)
            {
                if (magicRes.ContainsKey("HitEffect"))
                {
                    GameObject.Destroy(GameObject.Instantiate(magicRes["HitEffect"], list[j].currPos, Quaternion.identity), 2);
                }
                list[j].ReduceHp(caster, skillVo, Vector2.zero, 0);
            }
        }
    }
}
