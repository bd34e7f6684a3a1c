/*
 * Runs a boss area attack. The coroutine shows the boss, enables its collider, sets immunity from
 * bossElementId, teleports it near its target and plays Attack2Ready for one second. It then plays
 * Attack2 and sets ExecuteAttack as the caster's executeAttack callback, and the object is
 * destroyed after the animation time, capped at two seconds. ExecuteAttack damages every actor
 * within DamageRange, with no angle check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static SkillCFG;
public class World3_BossAttack2Magic : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        StartCoroutine(StartAttack());
    }

    IEnumerator StartAttack()
    {
        caster.bodyRender.enabled = true;
        caster.obstacleCollider.enabled = true;
        // The caster must be a World3Boss for this cast to yield a value.
        caster.isImmune = (caster as World3Boss).bossElementId == 0 ? false : true;
        caster.transform.position = MapManager.GetPos((MapManager.FindGridByRange(caster.targetObject.currPos, 2, 1, MathUtil.GetRand(MathRandomEnum.Magic))));
        Destroy(Instantiate(magicRes["SubEffect"], caster.transform), 2f);
        caster.animationManager.Play(AnimationName.Attack2Ready);
        yield return new WaitForSeconds(1f);
        caster.animationManager.Play(AnimationName.Attack2);
        caster.executeAttack = ExecuteAttack;
        yield return null;
        float time = Mathf.Min(caster.animationManager.GetCurrTime(), 2);
        Destroy(gameObject, time);
    }

    void ExecuteAttack()
    {
        Destroy(Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity), 2f);
        List<Actor> damageActor = CommonUtil.DamageList(caster, skillVo, caster.currPos, skillVo.DamageRange * MapManager.textSize);
        for (int i = damageActor.Count - 1; i > -1; i--)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                Destroy(Instantiate(magicRes["HitEffect"], damageActor[i].transform), 1.5f);
            }
            // The raw offset from the caster is passed as the direction, so its length grows with
            // the target's distance.
            damageActor[i].ReduceHp(caster, skillVo, damageActor[i].transform.position - caster.currPos);
        }
    }
}
