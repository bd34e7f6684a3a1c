/*
 * Fires a line of Wave objects from the caster along the aim direction, one every 0.1 seconds,
 * then destroys itself. AI casters play a ready animation and, after ReadyTime, the attack
 * animation, and set ExecuteAttack as the caster's executeAttack callback. Non-AI casters fire
 * when the skill is destroyed. ExecuteAttack stores the aim direction and the start point once, so
 * the line stays fixed if the caster moves afterwards.
 */
using System.Collections;
using UnityEngine;
using static SkillCFG;

public class Skill_Wave : MagicBase
{
    private Vector2 aimDirect;
    private Vector3 targetPoint;

    protected override void StartMagic()
    {
        base.StartMagic();
        if (caster.isAI)
        {
            caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
            // Invoke looks the method up by name, so this string must keep matching the Attack
            // method.
            Invoke("Attack", skillVo.ReadyTime);
        }
    }

    void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
        }
        else
        {
            caster.animationManager.Play(AnimationName.Skill_Attack1);
            caster.executeAttack = ExecuteAttack;
        }
    }

    protected override void UpdateMagic()
    {
        // Once ExecuteAttack has set isReady, the base update no longer runs, and only the cast
        // effect is kept on the caster.
        if (!isReady)
        {
            base.UpdateMagic();
        }

        if (castEffect != null)
        {
            castEffect.transform.position = caster.currPos;
        }
    }

    public override void MagicDestory()
    {
        base.MagicDestory();
        if (!caster.isAI)
        {
            ExecuteAttack();
        }
    }

    void ExecuteAttack()
    {
        // Without loaded assets it returns before isReady is set, so the base update keeps
        // running.
        if (!isLoadAllAssets)
        {
            return;
        }
        isReady = true;
        if (magicRes.ContainsKey("CastEffect"))
        {
            castEffect = Instantiate(magicRes["CastEffect"], caster.currPos, Quaternion.identity);
            Destroy(castEffect, 2);
        }
        aimDirect = attackDirect;
        targetPoint = caster.transform.position;
        if (!isDestory)
        {
            StartCoroutine(ShootWave());
        }
    }

    IEnumerator ShootWave()
    {
        int max = (int)skillVo.SkillValue1;
        int count = max;
        while (count > 0)
        {
            GameObject wave = new GameObject();
            // The offset grows by 0.2 units for each wave. For SkillValue1 = 3, the steps are 1, 2
            // and 3, giving offsets of 0.2, 0.4 and 0.6 from the start point.
            wave.transform.position = targetPoint + (Vector3)aimDirect.normalized * (max - count + 1) * 0.2f;
            // The wave gets a zero direction, so only the position set above places it.
            wave.AddComponent<Wave>().SetData(caster, skillVo, Vector2.zero, magicRes);
            yield return new WaitForSeconds(0.1f);
            count--;
        }
        Destroy(gameObject);
    }
}
