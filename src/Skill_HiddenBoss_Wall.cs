/*
 * Telegraphs and then raises walls around the caster's target. It plays a ready animation and
 * waits the skill's ready time. If the caster is still alive, it plays the attack animation and
 * runs a coroutine. The coroutine marks the target's position, waits 1.5 seconds, spawns the
 * ShieldWall objects and then destroys this skill object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_HiddenBoss_Wall : MagicBase {

    public Skill_HiddenBoss_Wall() {
    }

    protected override void StartMagic() {
        base.StartMagic();
        caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
        Invoke("Attack", skillVo.ReadyTime);
    }

    void Attack() {
        // If the caster died during the ready delay, the skill ends without attacking.
        if (caster.isDead) {
            GameObject.Destroy(gameObject);
            return;
        }
            
        caster.animationManager.Play(AnimationName.Skill_Attack1);
        ExecuteAttack();
    }

    void ExecuteAttack() {
        StartCoroutine(EffectCor());
    }

    IEnumerator EffectCor() {
        // Captured before the wait, so walls surround where the target stood then.
        var startPos = (caster.targetObject).transform.position;
        if (magicRes.ContainsKey("PreEffect")) {
            var pre = GameObject.Instantiate(magicRes ["PreEffect"],startPos, Quaternion.identity);
            GameObject.Destroy(pre,1.5f);
        }

        yield return new WaitForSeconds(1.5f);

        for (var i = 0; i < skillVo.SkillValue1; i++) {
            // Directions fan out from the current caster-to-target direction; e.g. SkillValue1 3
            // and Angle 120 give 0, 120 and 240 degrees.
            Vector2 v2 = UnityEngine.Quaternion.AngleAxis (i * skillVo.Angle, UnityEngine.Vector3.forward) * (caster.targetObject.transform.position - caster.transform.position).normalized;
            var pos = startPos + (Vector3)v2 * skillVo.DamageRange * MapManager.textSize;
            var go = new GameObject();
            go.transform.position = pos;
            go.AddComponent<ShieldWall>().SetData(caster, skillVo, Vector2.zero, magicRes, 0f);
        }
            
        GameObject.Destroy(gameObject);
    }

    protected override void OnDestroy() {
        // Halts EffectCor so no walls spawn after this object is destroyed.
        StopAllCoroutines();
        base.OnDestroy();
    }
}
