/*
 * After ReadyTime, plays the attack animation and registers ExecuteAttack as the caster's
 * executeAttack callback. When that callback runs, it damages everything within DamageRange with
 * an outward direction, shows the explosion, and then kills the caster. The magic object is
 * destroyed one second after Attack.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 魔法 - 人类自爆
/// </summary>
public class Skill_ItemSelfExplosion : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();

        Invoke("Attack", skillVo.ReadyTime);
    }

    private void Attack()
    {
        // If the caster died during the wind-up, the explosion is cancelled.
        if (caster.isDead)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        caster.animationManager.Play(AnimationName.Skill_Attack1);
        caster.executeAttack = new Actor.ExecuteAttack(ExecuteAttack);

        GameObject.Destroy(this.gameObject, 1);
    }

    private void ExecuteAttack()
    {
        List<Actor> list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
        if (magicRes.ContainsKey("MainEffect"))
        {
            GameObject.Destroy(GameObject.Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity), 2);
        }
        for (int j = list.Count - 1; j > -1; j--)
        {
            list[j].ReduceHp(caster, skillVo, (list[j].transform.position - caster.transform.position).normalized, 0);
        }
        // The caster dies only after the damage loop, so the targets are still hit.
        caster.DamageDie();
    }
}
