/*
 * Jump attack: plays a ready animation and waits ReadyTime. It then plays the attack animation and
 * hands ExecuteAttack to the caster's executeAttack callback. ExecuteAttack damages actors around
 * the caster with an outward direction. The magic object is destroyed half a second after Attack.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 跳跃攻击
/// </summary>
public class Skill_JumpPush : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();

        caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
        Invoke("Attack", skillVo.ReadyTime);


    }
    private void Attack()
    {
        // A caster that died during the wind-up cancels the attack.
        if (caster.isDead)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        // 施法动作
        caster.animationManager.Play(AnimationName.Skill_Attack1);

        caster.executeAttack = new Actor.ExecuteAttack(ExecuteAttack);
        GameObject.Destroy(this.gameObject, 0.5f);
    }


    private void ExecuteAttack()
    {
        // If assets are not fully loaded when the callback fires, the hit is dropped rather than
        // delayed.
        if (!isLoadAllAssets)
        {
            return;
        }
        //附近目标消失时取消
        if (caster.isDead || caster.targetObject.isDead)
        {
            return;
        }
        if (magicRes.ContainsKey("MainEffect"))
        {
            GameObject.Destroy(GameObject.Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity), 2);
        }


        DoDamage();
    }

    private void DoDamage()
    {
        // 伤害
        List<Actor> list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = list.Count - 1; i > -1; i--)
        {
            // Passes each target the direction from the caster to that target.
            list[i].ReduceHp(caster, skillVo, (list[i].transform.position - caster.transform.position).normalized, 0);
        }
    }
}
