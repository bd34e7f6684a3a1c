/*
 * Throws a fan of Frisbee_Line_Normal shields around attackDirect, one per fan index as in
 * Skill_Cast_Line, and ends rootGo after 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

/*
* 盾牌 直线
*/
public class Skill_Frisbee_Line : Skill_Cast_Line
{
    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        Destroy(rootGo, 0.5f);
        PlayAudio();
        Vector3 castPos = (Vector3)((Vector2)caster.attackPos.position+attackDirect.normalized * 0.04f);
        if (magicRes.ContainsKey("CastEffect"))
        {
            Destroy(Instantiate(magicRes["CastEffect"], castPos, Quaternion.identity), 2);
        }
        for (int i = Mathf.CeilToInt(-skillVo.SkillValue1 / 2); i < Mathf.CeilToInt(skillVo.SkillValue1 / 2); i++)
        {
            Vector2 dir = Quaternion.AngleAxis((float)(i * skillVo.Angle), Vector3.forward) * attackDirect.normalized;
            Vector2 posOffSet = dir.normalized * 0.1f;
            Vector3 pos = caster.attackPos.position + (Vector3)posOffSet;
            GameObject go = new GameObject();
            go.transform.position = pos;
            go.AddComponent<Frisbee_Line_Normal>().SetData(caster, skillVo,dir , magicRes);
            // On the last fan index (i = 1 when SkillValue1 is 4), and with SkillValue3 above 0, a
            // second shield goes along the same line, built with the extra arguments 1f and 1.
            if (i == Mathf.CeilToInt(skillVo.SkillValue1 / 2)-1 && skillVo.SkillValue3 > 0)
            {
                go = new GameObject();
                go.transform.position = pos;
                go.AddComponent<Frisbee_Line_Normal>().SetData(caster, skillVo,dir,magicRes, 1f,1);
            }
        }
    }
}
