/*
 * The spell spawns the main effect parented to the caster. Then every actor DamageList returns
 * within DamageRange is made to target the caster, with the caster recorded as its last hitter at
 * the current time. Copies cast by AI are destroyed after Duration.
 */
using UnityEngine;

public class Skill_Taunt : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        if (this.magicRes.ContainsKey("MainEffect"))
        {
            Destroy(Instantiate(this.magicRes["MainEffect"], caster.transform), 2.0f);
        }
        DoDamage();
        if (caster.isAI) Destroy(gameObject, skillVo.Duration);
    }

    protected void DoDamage()
    {
        // 获取伤害列表
        var list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            // Only targeting and hit bookkeeping change here; no HP is reduced.
            list[i].targetObject = caster;
            list[i].beHitObject = caster;
            list[i].beHitTime = Time.time;
        }
    }
}
