/*
 * Once capacityFull is set, each update launches a LizardCage projectile from just ahead of the
 * caster's attack point along attackDirect, at most once per Interval. A cast effect is added when
 * one is loaded.
 */
using UnityEngine;
using static SkillCFG;

public class World4BossThrowLizard : Skill_Capacity
{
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
        if (!isLoadAllAssets)
        {
            return;
        }
        // The spawn point is 0.04 units ahead of the attack point along the normalized aim.
        Vector3 pos = (Vector2)caster.attackPos.position + attackDirect.normalized * 0.04f;
        if (magicRes.ContainsKey("CastEffect"))
        {
            Destroy(Instantiate(magicRes["CastEffect"], pos, Quaternion.identity), 2);
        }
        GameObject bulletObj = new GameObject();
        bulletObj.transform.position = pos;
        // The cage is given the unnormalized attackDirect.
        bulletObj.AddComponent<LizardCage>().SetData(caster, skillVo, attackDirect, magicRes);
    }
}
