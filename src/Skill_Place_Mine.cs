/*
 * When the magic is destroyed, lays a fan of Mine objects. Each sits ShotRange × textSize from
 * attackPos, at a multiple of Angle around attackDirect.
 */
using UnityEngine;

/// <summary>
/// Boss技能-放置地雷 
/// </summary>
public class Skill_Place_Mine : MagicBase
{
    public Skill_Place_Mine()
    {

    }

    public override void MagicDestory()
    {
        base.MagicDestory();
        ExecuteAttack();
    }

    protected void ExecuteAttack()
    {
        // Example: a SkillValue1 of 4 gives i = −2, −1, 0, 1. That places four mines, with the
        // extra one on the negative-angle side.
        for (int i = Mathf.CeilToInt(-skillVo.SkillValue1/2 ); i < Mathf.CeilToInt(skillVo.SkillValue1 / 2); i++)
        {
            Vector2 att = Quaternion.AngleAxis(i * skillVo.Angle, Vector3.forward) * attackDirect.normalized;
            Vector3 targetPos = caster.attackPos.position + (Vector3)att * skillVo.ShotRange * MapManager.textSize;
            var mine = new GameObject();
            mine.transform.position = targetPos;
            mine.AddComponent<Mine>().SetData(caster, skillVo, Vector2.zero, magicRes);
        }
    }
}
