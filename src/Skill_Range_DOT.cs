/*
 * Turns the area attack into a lingering zone. ExecuteAttack sets isReady without destroying the
 * magic, and UpdateMagic then damages around the fixed cast point once every Interval seconds.
 */
using UnityEngine;

/// <summary>
/// 范围持续伤害法术
/// </summary>
public class Skill_Range_DOT : Skill_Range
{
    protected override void UpdateMagic()
    {
        base.UpdateMagic();

        if (isReady && Time.time > damageTime)
        {
            // 持续伤害间隔
            damageTime = Time.time + skillVo.Interval;

            DoDamage();
        }
    }

    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        Destroy(preEffect);
        isReady = true;
        targetPos = caster.transform.position;
        Instantiate(magicRes["MainEffect"], transform);
    }
}
