/*
 * Aims up to SkillValue1 Cast_Follow_Bouncy shots at different random actors from DamageList
 * within ShotRange, each locked onto its actor. With no actor in range, one unlocked shot goes
 * along attackDirect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/*
 * 随机3个目标发射
 */
public class Skill_Cast_Line_Bouncy : Skill_Cast_Line
{
    /// <summary>
    /// 高速施放
    /// </summary>
    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        if (magicRes.ContainsKey("CastEffect"))
        {
            Destroy(Instantiate(magicRes["CastEffect"], caster.attackPos.position, Quaternion.identity), 2);
        }
        List<Actor> playerList = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.ShotRange * MapManager.textSize);
        if (playerList.Count > 0)
        {
            // Shots never exceed the actors found: SkillValue1 of 3 with 2 actors fires 2.
            int shotCount = Mathf.Min((int)skillVo.SkillValue1, playerList.Count);
            for (int i = 0; i < shotCount; i++)
            {
                Actor unitActor = playerList[MathUtil.Range(0, playerList.Count, MathRandomEnum.Magic)];
                Vector2 dir = (Vector2)unitActor.transform.position - (Vector2)caster.transform.position;
                // dir is not normalized, so the start offset grows with distance: a target 2 units
                // away starts the shot 0.2 from attackPos.
                Vector3 castPos = caster.attackPos.position + (Vector3)dir * 0.1f;
                GameObject go = new GameObject();
                go.transform.position = castPos;
                Cast_Follow_Bouncy castFollow = go.AddComponent<Cast_Follow_Bouncy>();
                castFollow.SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
                castFollow.followTarget = unitActor;
                // Removing the chosen actor keeps each shot on a different target and shrinks the
                // pool the next pick draws from.
                playerList.Remove(unitActor);
            }
        }
        else
        {
            Vector2 dir = attackDirect;
            Vector3 castPos = caster.attackPos.position + (Vector3)dir * 0.1f;
            GameObject go = new GameObject();
            go.transform.position = castPos;
            Cast_Follow_Bouncy castFollow = go.AddComponent<Cast_Follow_Bouncy>();
            castFollow.SetData(caster, skillVo, dir, magicRes, Mathf.Min(1, (Time.time - pressTime) / (float)skillVo.ChargeTime));
        }
    }
}
