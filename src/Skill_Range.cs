/*
 * Casts an area attack centred on the caster. For AI casters, a ready animation plays, then Attack
 * registers ExecuteAttack as the caster's attack callback; for players, MagicDestory calls
 * ExecuteAttack directly. ExecuteAttack removes the pre-effect, damages every target within
 * DamageRange through DoDamage, shows the main effect and destroys the magic. Subclasses override
 * ExecuteAttack and DoDamage.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 范围法术
/// </summary>
public class Skill_Range : MagicBase
{
    /// <summary>
    /// The damage centre, taken from the caster's position when the attack executes rather than
    /// when it is cast.
    /// </summary>
    protected Vector3 targetPos;

    protected override void StartMagic()
    {
        base.StartMagic();

        //法术出现的位置
        transform.position = caster.transform.position;
        if (caster.isAI)
        {

            caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
            Invoke("Attack", skillVo.ReadyTime);
        }
        if (magicRes.ContainsKey("PreEffect"))
        {
            preEffect = Instantiate(magicRes["PreEffect"], caster.transform.position, Quaternion.identity);
        }
    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();

        // The pre-effect tracks the caster until ExecuteAttack destroys it.
        if (preEffect != null)
        {
            preEffect.transform.position = caster.transform.position;
        }
    }

    void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
            return;
        }

        caster.animationManager.Play(AnimationName.Skill_Attack1);
        caster.executeAttack = ExecuteAttack;

    }

    /// <summary>
    /// 主动销毁 手动攻击 
    /// </summary>
    public override void MagicDestory()
    {
        base.MagicDestory();
        if (!caster.isAI)
        {
            ExecuteAttack();
        }
    }

    /// <summary>
    /// 攻击
    /// </summary>
    protected virtual void ExecuteAttack()
    {
        // Without loaded assets nothing happens, and the magic does not destroy itself.
        if (!isLoadAllAssets) return;
        Destroy(preEffect);
        targetPos = caster.transform.position;
        DoDamage();
        if (magicRes.ContainsKey("MainEffect"))
        {
            Destroy(GameObject.Instantiate(magicRes["MainEffect"], targetPos, Quaternion.identity), 2f);
        }

        Destroy(gameObject);
    }

    protected virtual void DoDamage()
    {
        //伤害范围内的角色
        List<Actor> actorList = CommonUtil.DamageList(caster, skillVo, targetPos, skillVo.DamageRange * MapManager.textSize);
        for (int i = actorList.Count - 1; i > -1; i--)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                // The hit effect appears at the caster's position, once per target.
                Destroy(GameObject.Instantiate(magicRes["HitEffect"], caster.currPos, Quaternion.identity), 2f);
            }
            // The direction passed is the raw offset from the caster, not normalised.
            actorList[i].ReduceHp(caster, skillVo,(Vector2)(actorList[i].transform.position - caster.transform.position));
            
        }
    }
}
