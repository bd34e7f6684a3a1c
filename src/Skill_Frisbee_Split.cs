/*
 * Throws a fan of Frisbee_Split_Main shields around attackDirect, each starting 0.1 from attackPos
 * along its own direction; castPos only places the cast effect.
 */
using UnityEngine;
using UnityEngine.UI;

/*
* 盾牌 分裂子盾
*/
public class Skill_Frisbee_Split : Skill_Cast_Line
{
    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        Destroy(rootGo, 0.5f);
        PlayAudio();
        Vector3 castPos = (Vector3)((Vector2)caster.attackPos.position + attackDirect.normalized * 0.04f);
        if (magicRes.ContainsKey("CastEffect"))
        {
            Destroy(Instantiate(magicRes["CastEffect"], castPos, Quaternion.identity), 2);
        }
        // SkillValue1 = 0 throws no shield, because both loop bounds are 0.
        for (int i = Mathf.CeilToInt(-skillVo.SkillValue1 / 2); i < Mathf.CeilToInt(skillVo.SkillValue1 / 2); i++)
        {
            Vector2 dir = Quaternion.AngleAxis((float)(i * skillVo.Angle), Vector3.forward) * attackDirect.normalized;
            Vector2 posOffSet = dir.normalized * 0.1f;
            Vector3 pos = caster.attackPos.position + (Vector3)posOffSet;
            GameObject go = new GameObject();
            go.transform.position = pos;
            go.AddComponent<Frisbee_Split_Main>().SetData(caster, skillVo, dir, magicRes);

        }
    }
}
