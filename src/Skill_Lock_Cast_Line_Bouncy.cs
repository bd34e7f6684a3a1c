/*
 * Locks onto one random actor from DamageList within ShotRange of this object, re-aims the caster
 * at it and fires a fan of Cast_Line_Normal shots whose myActor is that actor. With nobody in
 * range, nothing is fired.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
/*
 *随机锁定发射技能论镖
 */
public class Skill_Lock_Cast_Line_Bouncy : Skill_Cast_Line
{
    protected override void ExecuteAttack()
    {
        if(!isLoadAllAssets) return;
        // rootGo is set to go 0.5 s later even when nothing is fired.
        Destroy(rootGo, 0.5f);
        PlayAudio();
    List<Actor> actorList= CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.ShotRange * MapManager.textSize);
       if(actorList.Count>0)
        {
            Actor bumpTarget = actorList[MathUtil.Range(0, actorList.Count)];
            if (bumpTarget != null)
            {
                caster.SetAttackTarget(bumpTarget);
                // The fan is built from caster.attackDirect as it stands after SetAttackTarget.
                attackDirect = caster.attackDirect;
                for (int i = Mathf.CeilToInt(-skillVo.SkillValue1 / 2); i < Mathf.CeilToInt(skillVo.SkillValue1 / 2); i++)
                {
                    Vector2 dir = Quaternion.AngleAxis(i * skillVo.Angle, Vector3.forward) * attackDirect.normalized;
                    Vector2 posOffSet = dir.normalized * 0.1f;
                    Vector3 pos = caster.attackPos.position + (Vector3)posOffSet;
                    GameObject go = new GameObject();
                    go.transform.position = pos;
                    Cast_Line_Normal frisbeeLine= go.AddComponent<Cast_Line_Normal>();
                    frisbeeLine.SetData(caster, skillVo, dir, magicRes);
                    frisbeeLine.myActor = bumpTarget;
                }
            }
            
        } 
    }
}
