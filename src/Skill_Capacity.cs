/*
 * Base for charge-up skills that turns how long the skill is held into a power fraction.
 * StartMagic records pressTime. A player sees the Capacity effect, swapped for CapacityFull once
 * ChargeTime has passed, while an AI caster just winds up and calls Attack after ReadyTime.
 * MagicDestory sets addPower, and subclasses fire through ExecuteAttack.
 */
using UnityEngine;
using System.Collections.Generic;

/*
* 蓄力技能基类
*/
public class Skill_Capacity : MagicBase
{
    protected float addPower;
    protected float pressTime;
    protected bool capacityFull;
    protected GameObject capacityEffect;

    protected override void LoadAllAssets()
    {
        // The four charge effects go into magicRes through the first callback; base.LoadAllAssets
        // is passed as the second.
        Singleton<ResourceManager>.Instance.LoadEffect((name, go) =>
        {
            magicRes.Add(name, go);
        }, () =>
        {
            base.LoadAllAssets();
        }, new List<string> { "Capacity", "HeroCharge", "CapacityFull", "HeroFullCharge" });
    }
    protected override void StartMagic()
    {
        base.StartMagic();
        pressTime = Time.time;
        if (caster.isAI)
        {
            caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
            Invoke("Attack", skillVo.ReadyTime);
        }
        else
        {
            capacityEffect = Instantiate(magicRes["Capacity"], caster.transform);
        }
    }
    protected void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
        }
        else
        {
            caster.animationManager.Play(AnimationName.Skill_Attack1);
            ExecuteAttack();
        }
    }
    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        if (!caster.isAI && !capacityFull && Time.time - pressTime >= skillVo.ChargeTime)
        {
            capacityFull = true;
            Destroy(capacityEffect);
            capacityEffect = Instantiate(magicRes["CapacityFull"], caster.transform);
        }
    }
    public override void MagicDestory()
    {
        base.MagicDestory();
        capacityFull = true;
        Destroy(capacityEffect);
        // Held 1 s with ChargeTime 2 gives 0.5; held 3 s gives 1 because of the cap.
        addPower = Mathf.Min((Time.time - pressTime) / skillVo.ChargeTime, 1f);
    }
    /// <summary>
    /// 施放
    /// </summary>
    protected virtual void ExecuteAttack()
    {
    }
}
