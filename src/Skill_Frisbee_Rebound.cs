/*
 * Throws a fan of Frisbee_Rebound_Single boomerangs around attackDirect, each starting 0.1 from
 * attackPos along its own direction, and ends rootGo after 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

/*
* 回旋镖
*/
public class Skill_Frisbee_Rebound : Skill_Cast_Line
{
    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        Destroy(rootGo,0.5f);
        PlayAudio();
        Vector3 castPos = (Vector3)((Vector2)caster.attackPos.position+attackDirect.normalized * 0.04f);
        if (magicRes.ContainsKey("CastEffect"))
        {
            Destroy(Instantiate(magicRes["CastEffect"], castPos, Quaternion.identity), 2);
        }
        // Fan index i turns the aim by i*Angle degrees; SkillValue1 = 2 gives i = -1 and 0.
        for (int i = Mathf.CeilToInt(-skillVo.SkillValue1 / 2); i < Mathf.CeilToInt(skillVo.SkillValue1 / 2); i++)
        {
            Vector2 dir = Quaternion.AngleAxis((float)(i * skillVo.Angle), Vector3.forward) * attackDirect.normalized;
            Vector2 posOffSet = dir.normalized * 0.1f;
            Vector3 pos = caster.attackPos.position + (Vector3)posOffSet;
            GameObject go = new GameObject();
            go.transform.position = pos;
            go.AddComponent<Frisbee_Rebound_Single>().SetData(caster, skillVo,dir,magicRes);
            
        }
    }
}
