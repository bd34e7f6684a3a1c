/*
 * Spawns SkillValue1 RotateBall objects around the caster and then destroys itself at once,
 * leaving each ball to run the skill with the data passed to SetData.
 */
using UnityEngine;

/// <summary>
/// 即时魔法 - 自身周围转圈保护球 
/// </summary>
public class Skill_Immediate_RotateBall : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();

        int ballNum = (int)skillVo.SkillValue1;
        for (int i = 0; i < ballNum; i++)
        {
            // Ball i is rotated i*Angle degrees from the attack direction. For example, 3 balls
            // with Angle 120 sit at 0, 120 and 240 degrees.
            Vector2 dir = Quaternion.AngleAxis(i * skillVo.Angle, Vector3.forward) * attackDirect.normalized;
            // Each ball starts ShotRange map units out from the caster's current position.
            Vector3 pos = caster.currPos + (Vector3)dir * skillVo.ShotRange * MapManager.textSize;

            GameObject go = new GameObject();
            go.transform.position = pos;

            RotateBall subBase = go.AddComponent<RotateBall>();
            subBase.SetData(caster, skillVo, dir, magicRes, 0);
        }

        GameObject.Destroy(this.gameObject);
    }
}
