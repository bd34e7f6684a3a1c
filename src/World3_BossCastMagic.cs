/*
 * Fires a fan of Cast_Line_Normal bullets from the caster's attack point toward a target, and AI
 * casters destroy the object after Duration. The target is the caster's living targetObject or,
 * failing that, the enemy that CommonUtil.FindEnemy returns within ShotRange. If there is no
 * target, nothing is fired.
 */
using UnityEngine;
using static SkillCFG;

public class World3_BossCastMagic : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        ExecuteAttack();
        if (caster.isAI) Destroy(gameObject, skillVo.Duration);
    }

    void ExecuteAttack()
    {
        FindEnemy();
        if (target == null)
        {
            return;
        }
        attackDirect = target.transform.position - caster.transform.position;
        // When x is exactly 0 the caster keeps its current facing.
        if (attackDirect.x > 0)
        {
            caster.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if(attackDirect.x < 0)
        {
            caster.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        // The aim is computed again toward the target's attackPos, so the bullets head for that
        // point rather than the transform origin.
        attackDirect = target.attackPos.position - caster.currPos;

        // For SkillValue1 = 5, bullet is 2 and i runs from −2 to 2, giving 5 bullets at −2A, −A,
        // 0, A and 2A. For SkillValue1 = 4 the result is also 5 bullets, so the count is always
        // odd.
        int bullet = (int)skillVo.SkillValue1/2;
        for (int i = -1*bullet; i < bullet+1; i++)
        {
            Vector2 bulletDir = Quaternion.AngleAxis(i* skillVo.Angle, Vector3.forward) * attackDirect.normalized;
            // Each bullet starts 0.1 units out from the attack point along its own direction.
            Vector3 pos = caster.attackPos.position + (Vector3)bulletDir * 0.1f;
            GameObject bulletObj = new GameObject();
            bulletObj.transform.position = pos;
            bulletObj.AddComponent<Cast_Line_Normal>().SetData(caster, skillVo, bulletDir, magicRes);
        }
    }

    protected void FindEnemy()
    {
        target = caster.targetObject != null && !caster.targetObject.isDead ? caster.targetObject : null;
        if (target == null)
        {
            target = CommonUtil.FindEnemy(caster, caster.transform.position, skillVo.ShotRange * MapManager.textSize);
        }
    }
}
