/*
 * Repeating slash skill: once capacityFull is set, UpdateMagic fires ExecuteAttack every Interval
 * seconds, with damageTime as the next allowed time. Each volley throws one Frisbee_Line_Normal
 * along the current attackDirect. If DamageList finds an actor within ShotRange, the volley also
 * re-aims the caster at a random one and throws two more.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;

/*
* 蓄力剑气连击
*/
public class Skill_Lock_Cast_Series_Slash : Skill_Capacity
{
    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        if (capacityFull)
        {
            // For a player, capacityFull turns true once ChargeTime passes or on MagicDestory; an
            // Interval of 0.2 then gives at most five volleys a second.
            if (Time.time > damageTime)
            {
                damageTime = Time.time + skillVo.Interval;
                ExecuteAttack();
            }
        }
    }
    /// <summary>
    /// 高速施放
    /// </summary>
    protected override void ExecuteAttack() {
        if (!isLoadAllAssets) return;
        Vector3 castPos = (Vector3)((Vector2)caster.attackPos.position + attackDirect.normalized * 0.04f);
        if (magicRes.ContainsKey("CastEffect"))
        {
            Destroy(Instantiate(magicRes["CastEffect"], castPos, Quaternion.identity), 2);
        }

        GameObject go = new GameObject();
        go.transform.position = castPos;
        // This first shield uses the attackDirect from before the re-aim below.
        go.AddComponent<Frisbee_Line_Normal>().SetData(caster, skillVo, attackDirect, magicRes);
        List<Actor> actorList = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.ShotRange * MapManager.textSize);
        if (actorList.Count > 0)
        {
            Actor bumpTarget = actorList[MathUtil.Range(0, actorList.Count)];
            if (bumpTarget != null)
            {
                caster.SetAttackTarget(bumpTarget);
                attackDirect = caster.attackDirect;

                float angle = GetAttackAngle(attackDirect.normalized);
                // direct0 and direct1 only shift the two extra start points 0.1 from attackPos,
                // built from GetAttackAngle plus and minus Angle; both shields still fly along the
                // new attackDirect.
                Vector2 direct0 = attackDirect.normalized.GetRotateVecByAngle(angle + skillVo.Angle);
                Vector3 pos0 = caster.attackPos.position + (Vector3)direct0.normalized * 0.1f;
                go = new GameObject();
                go.transform.position = pos0;
                go.AddComponent<Frisbee_Line_Normal>().SetData(caster, skillVo, attackDirect, magicRes);

                Vector2 direct1 = attackDirect.normalized.GetRotateVecByAngle(angle - skillVo.Angle);
                Vector3 pos1 = caster.attackPos.position + (Vector3)direct1.normalized * 0.1f;
                go = new GameObject();
                go.transform.position = pos1;
                go.AddComponent<Frisbee_Line_Normal>().SetData(caster, skillVo, attackDirect, magicRes);
            }

        }
        // An AI caster fires one volley, from Attack, and the skill ends there; a player's keeps
        // firing each Interval until the release's Duration runs out.
        if (caster.isAI)
        {
            Destroy(gameObject);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

    }
}
