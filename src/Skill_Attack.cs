/*
 * Melee attack: after ReadyTime it plays the attack animation and lends ExecuteAttack to the
 * caster's executeAttack hook for 0.5 seconds. Each landed hit adds bonus damage from the caster's
 * growth and then grows the caster further.
 */
using UnityEngine;

public class Skill_Attack : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.animationManager.Play(AnimationName.Normal_Attack1_Ready);
        Invoke("Attack", skillVo.ReadyTime);
    }
    void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
        }
        else
        {
            caster.animationManager.Play(AnimationName.Normal_Attack1);
            caster.executeAttack = ExecuteAttack;
            Destroy(gameObject, 0.5f);
        }
    }
    void ExecuteAttack()
    {
        if (caster.isDead || caster.targetObject == null || caster.targetObject.isDead)
        {
            return;
        }
        Vector2 direct = caster.targetObject.transform.position - caster.transform.position;
        // Reach grows with the caster: (scale - 1) times the obstacle collider radius is added to
        // the base distance.
        if (direct.magnitude < skillVo.Distance * MapManager.textSize + (caster.scale - 1) * (caster.obstacleCollider as CircleCollider2D).radius)
        {
            if (magicRes.ContainsKey("HitEffect"))
            {
                Destroy(Instantiate(magicRes["HitEffect"], caster.targetObject.transform.position, Quaternion.identity), 0.5f);
            }
            // Extra value is (scale - 1) * 100 * SkillValue3, e.g. scale 1.2 and SkillValue3 0.5
            // give 10.
            caster.targetObject.ReduceHp(caster, skillVo, direct.normalized, (caster.scale - 1) * 100 *skillVo.SkillValue3);
            float newScale = caster.scale + skillVo.SkillValue1;
            // Clamps the new scale between 1 and SkillValue2, e.g. 1.2 + 0.1 = 1.3, lowered to
            // SkillValue2 if that is smaller.
            newScale = Mathf.Min(newScale, skillVo.SkillValue2);
            newScale = Mathf.Max(newScale, 1);
            caster.SetScale(newScale);
        }
    }
}
