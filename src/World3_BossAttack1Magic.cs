/*
 * Runs a boss cone attack. The coroutine shows the boss, enables its obstacle collider, makes it
 * immune when its bossElementId is nonzero, teleports it to a random grid cell near its target and
 * plays a one-second ready animation. It then plays the attack animation, sets ExecuteAttack as
 * the caster's executeAttack callback, records the direction to the target, and destroys this
 * object after the current animation time, capped at two seconds. ExecuteAttack spawns the main
 * effect rotated toward that direction and damages actors within DamageRange whose bearing lies
 * inside the skill Angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static SkillCFG;

public class World3_BossAttack1Magic : MagicBase
{
    Vector2 dir;
    protected override void StartMagic()
    {
        base.StartMagic();
        StartCoroutine(StartAttack());
    }

    IEnumerator StartAttack()
    {
        caster.bodyRender.enabled = true;
        caster.obstacleCollider.enabled = true;
        // The caster must be a World3Boss, because bossElementId is read through the cast.
        caster.isImmune = (caster as World3Boss).bossElementId == 0 ? false : true;
        caster.transform.position = MapManager.GetPos((MapManager.FindGridByRange(caster.targetObject.currPos, 2, 1, MathUtil.GetRand(MathRandomEnum.Magic))));
        Destroy(Instantiate(magicRes["SubEffect"], caster.transform), 2f);
        caster.animationManager.Play(AnimationName.Attack1Ready);
        yield return new WaitForSeconds(1f);
        caster.animationManager.Play(AnimationName.Attack1);
        caster.executeAttack = ExecuteAttack;
        dir = caster.targetObject.transform.position - (Vector3)caster.currPos;
        // Waiting one frame lets the attack animation become current before its time is read.
        yield return null;
        float time = Mathf.Min(caster.animationManager.GetCurrTime(), 2);
        Destroy(gameObject, time);
    }

    void ExecuteAttack()
    {
        GameObject magicEffect = Instantiate(magicRes["MainEffect"], caster.currPos, Quaternion.identity);
        Destroy(magicEffect, 2);
        ParticleSystem[] effect = magicEffect.GetComponentsInChildren<ParticleSystem>();
        if (effect != null && effect.Length>0)
        {
            for (int i = 0; i < effect.Length; i++)
            {
                ParticleSystem.MainModule main = effect[i].main;
                // The rotation follows the recorded direction. For dir (1,0) it gives 180 − 180 =
                // 0 degrees, for (0,1) it gives 90 − 180 = −90 degrees, and for (0,−1) it gives
                // 180 − 90 = 90 degrees.
                main.startRotation = Mathf.Deg2Rad * (dir.y < 0 ? 180 - Vector2.Angle(dir, Vector2.left) : Vector2.Angle(dir, Vector2.left) - 180);
            }
        }
        List<Actor> damageActor = CommonUtil.DamageList(caster, skillVo, caster.currPos, skillVo.DamageRange * MapManager.textSize);
        for (int i = damageActor.Count - 1; i > -1; i--)
        {
            Vector3 dirTarget = damageActor[i].transform.position - (Vector3)caster.currPos;
            // This is the angle between the aim and the target in degrees. With Angle = 60,
            // targets up to 30 degrees to either side are hit.
            float angle = Mathf.Acos(Vector3.Dot(((Vector3)dir).normalized, dirTarget.normalized)) * Mathf.Rad2Deg;
            // A dot product of unit vectors can round just above 1, and Acos then returns NaN,
            // which fails the less-than test. The exact-equality check still catches a target that
            // lies straight ahead.
            if ((angle < skillVo.Angle / 2f) || dir.normalized == (Vector2)dirTarget.normalized)
            {
                if (magicRes.ContainsKey("HitEffect"))
                {
                    Destroy(Instantiate(magicRes["HitEffect"], damageActor[i].transform), 1.5f);
                }
                damageActor[i].ReduceHp(caster, skillVo, (Vector2)dirTarget);
            }
        }
    }
}
