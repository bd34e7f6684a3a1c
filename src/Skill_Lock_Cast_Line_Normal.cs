/*
 * Fires one Cast_Line_Normal shot along the re-aimed attackDirect at a random enemy from
 * FindEnemyList within ShotRange and sets the shot's myActor to that enemy. With none in range,
 * nothing is fired.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
/*
 *随机锁定发射技能论镖
 */
public class Skill_Lock_Cast_Line_Normal : Skill_Cast_Line
{
    protected override void ExecuteAttack()
    {
        if(!isLoadAllAssets) return;
        Destroy(rootGo, 0.5f);
        PlayAudio();
        List<Actor> actorList = CommonUtil.FindEnemyList(caster, transform.position, skillVo.ShotRange * MapManager.textSize);
        if (actorList.Count>0)
        {
        Actor bumpTarget = actorList[MathUtil.Range(0, actorList.Count)];
        if (bumpTarget != null)
        {
            caster.SetAttackTarget(bumpTarget);
            attackDirect = caster.attackDirect;
                Vector2 dir = attackDirect;
            // The shot starts 0.1 from attackPos along the aim; no cast effect is made here.
            Vector2 posOffSet = dir.normalized * 0.1f;
            Vector3 pos = caster.attackPos.position + (Vector3)posOffSet;
            GameObject go = new GameObject();
            go.transform.position = pos;
                Cast_Line_Normal frisbeeLine = go.AddComponent<Cast_Line_Normal>();
                frisbeeLine.SetData(caster, skillVo, dir, magicRes);
                frisbeeLine.myActor = bumpTarget;
            }
        }
    }
}
