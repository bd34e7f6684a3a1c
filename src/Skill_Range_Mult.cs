/*
 * Casts a three-pulse area attack centred where the caster stood when the attack executed. It
 * triggers like the single area attack: AI casters get a delayed Attack that registers
 * ExecuteAttack as the caster's callback, and players fire it from MagicDestory. ExecuteAttack
 * starts the Damage coroutine. The coroutine damages within DamageRange, then SkillValue1, then
 * SkillValue2 × textSize, Interval seconds apart, and destroys the magic on the third pulse.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 范围法术
/// </summary>
public class Skill_Range_Mult : MagicBase
{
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
        // Without loaded assets no pulses start, and the magic is not destroyed here.
        if (!isLoadAllAssets) return;
        Destroy(preEffect);
        targetPos = caster.transform.position;
        if (magicRes.ContainsKey("MainEffect"))
        {
            // The main effect lasts 5 seconds, independent of how long the pulses take.
            Destroy(GameObject.Instantiate(magicRes["MainEffect"], targetPos, Quaternion.identity), 5f);
        }
        //伤害范围内的角色
        StartCoroutine(Damage(1));
        
    }

    /// <summary>
    /// Each pulse waits Interval, then starts a fresh coroutine for the next pulse. After pulse 3
    /// the object is destroyed, which stops its coroutines, so count reaches 4 but no fourth pulse
    /// runs.
    /// </summary>
    IEnumerator Damage(int count)
    {
        if (count == 1)
        {
            DoDamage(skillVo.DamageRange* MapManager.textSize);
        }
        else if (count == 2)
        {
            DoDamage(skillVo.SkillValue1 * MapManager.textSize);
        }
        else if (count == 3)
        {
            DoDamage(skillVo.SkillValue2 * MapManager.textSize);
            Destroy(gameObject);
        }
        count++;
        yield return new WaitForSeconds(skillVo.Interval);
        StartCoroutine(Damage(count));
    }

    protected virtual void DoDamage(float range)
    {
        List<Actor> actorList = CommonUtil.DamageList(caster, skillVo, targetPos, range);
        for (int i = actorList.Count - 1; i > -1; i--)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                Destroy(GameObject.Instantiate(magicRes["HitEffect"], caster.currPos, Quaternion.identity), 2f);
            }
            // The raw offset from the caster is passed as the hit direction, without normalising.
            actorList[i].ReduceHp(caster, skillVo, (actorList[i].transform.position - caster.transform.position));

        }
    }

}
