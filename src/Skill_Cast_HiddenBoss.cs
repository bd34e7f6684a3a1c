/*
 * Fires SkillValue2 fans of Cast_Line_Normal bullets. Each fan starts at a random point within
 * 3*textSize of the caster and is aimed at the caster's target, and the object ends 0.5 s later.
 */
using UnityEngine;
using UnityEngine.UI;

/*
* 傲罗蓄力攻击技能
*/
public class Skill_Cast_HiddenBoss : Skill_Capacity
{
    /// <summary>
    /// 施放
    /// </summary>
    protected override void ExecuteAttack() {
        if(!isLoadAllAssets) return;
       Destroy(gameObject, 0.5f);
        PlayAudio();
        for (int i=0;i<skillVo.SkillValue2;i++)
        {
            Vector3 castPos = (Vector3)MapManager.FindPosByRange((Vector2)caster.transform.position, 3 * MapManager.textSize, MapManager.textSize, MathUtil.GetRand(MathRandomEnum.Magic));
            // Requires caster.targetObject to be set; each fan takes its own aim from its own
            // start point.
            attackDirect = (Vector2)caster.targetObject.transform.position - (Vector2)castPos;
            for (int j = Mathf.CeilToInt(-skillVo.SkillValue1 / 2); j < Mathf.CeilToInt(skillVo.SkillValue1 / 2); j++)
            {
                Vector2 dir = Quaternion.AngleAxis(j * skillVo.Angle, Vector3.forward) * attackDirect.normalized;
                Vector2 posOffSet = dir.normalized * 0.1f;
                Vector3 pos = castPos + (Vector3)posOffSet;
                CastBall(pos, dir);
            }
            
        }
    }
    protected void CastBall(Vector3 pos, Vector2 dir)
    {
        GameObject go = new GameObject();
        go.transform.position = pos;
        // Bullet power is the held fraction, capped at 1.
        go.AddComponent<Cast_Line_Normal>().SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));

    }
}
