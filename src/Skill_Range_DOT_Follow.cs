/*
 * A lingering area attack that moves with the caster. Once ExecuteAttack sets isReady, UpdateMagic
 * keeps the magic on the caster. Every Interval seconds it re-centres targetPos on the caster
 * before damaging, so each tick hits wherever the caster now stands.
 */
using UnityEngine;

/// <summary>
/// 范围持续随身伤害法术
/// </summary>
public class Skill_Range_DOT_Follow : Skill_Range
{
    public Skill_Range_DOT_Follow()
    {

    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        transform.position = caster.transform.position;
        if (isReady && Time.time > damageTime)
        {

           
                // 持续伤害间隔
                damageTime = Time.time + skillVo.Interval;
            targetPos = caster.transform.position;
            DoDamage();
        }
    }

    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        Destroy(preEffect);
        isReady = true;

        Instantiate(magicRes["MainEffect"], transform);
    }
}
