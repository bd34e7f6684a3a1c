/*
 * Fires up to SkillValue3 locked volleys, each at a random enemy from a fresh FindEnemyList. The
 * volleys use the inherited CastBall, so SkillSubType picks the projectile, and the loop stops at
 * the first empty search.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
/*
 *随机锁定发射技能
 */
public class Skill_Lock_Cast_Line_Multi : Skill_Cast_Line
{
    List<Actor> actorList;
    /// <summary>
    /// 施放
    /// </summary>
    protected override void ExecuteAttack()
    {
        if(!isLoadAllAssets) return;
        Destroy(rootGo, 0.5f);
        PlayAudio();
        for (int i=0;i<skillVo.SkillValue3;i++)
        {
            actorList = CommonUtil.FindEnemyList(caster, transform.position, skillVo.ShotRange * MapManager.textSize);
            if (actorList.Count > 0)
            {
                // The coroutine runs up to its first yield before StartCoroutine returns, so it
                // reads actorList before the next pass replaces it.
                StartCoroutine(CastAtker());
            }
            else
            {
                break;
            }
        }
    
    }
    IEnumerator CastAtker()
    {
        Actor bumpTarget = actorList[MathUtil.Range(0, actorList.Count)];
        if (bumpTarget != null)
        {
            caster.SetAttackTarget(bumpTarget);
            attackDirect = caster.attackDirect;
            for (int i = Mathf.CeilToInt(-skillVo.SkillValue1 / 2); i < Mathf.CeilToInt(skillVo.SkillValue1 / 2); i++)
            {
                Vector2 dir = Quaternion.AngleAxis(i * skillVo.Angle, Vector3.forward) * attackDirect.normalized;
                Vector2 posOffSet = dir.normalized * 0.1f;
                Vector3 pos = caster.attackPos.position + (Vector3)posOffSet;
                GameObject go = new GameObject();
                go.transform.position = pos;
                CastBall(pos, dir);

            }
        }
        // All volleys start in the same frame, so these waits run side by side, not one after
        // another.
        yield return new WaitForSeconds(skillVo.SkillValue2);
        Destroy(rootGo);
    }
}
