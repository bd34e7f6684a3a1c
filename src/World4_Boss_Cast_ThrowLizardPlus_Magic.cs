using System;
using UnityEngine;

/// <summary>
/// Repeating boss lizard throw, like World4BossThrowLizardPlus, that also moves the attack point
/// after base StartMagic. Each throw schedules this skill object's destruction one second later.
/// </summary>
public class World4_Boss_Cast_ThrowLizardPlus_Magic : Skill_Capacity
{
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.attackPos.localPosition = new Vector3(0.1f, 0.25f, 0f);
    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        if (capacityFull && Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;
            ExecuteAttack();
        }
    }

    protected override void ExecuteAttack()
    {
        if (isLoadAllAssets == false)
        {
            return;
        }
        UnityEngine.Vector3 createpos = (UnityEngine.Vector2)caster.attackPos.position + attackDirect.normalized * 0.04f;
        if (magicRes.ContainsKey("CastEffect"))
        {
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["CastEffect"], createpos, UnityEngine.Quaternion.identity), 2);
        }
        var lizard = new UnityEngine.GameObject();
        lizard.transform.position = createpos;
        lizard.AddComponent<LizardCage>().SetData(caster, skillVo, attackDirect, magicRes);
        // Repeat throws go on only until the first one-second destroy lands: with Interval 0.3,
        // that means throws at about 0, 0.3, 0.6 and 0.9 s.
        UnityEngine.Object.Destroy(gameObject, 1);
    }
}
