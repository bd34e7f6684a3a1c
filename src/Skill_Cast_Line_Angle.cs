/*
 * Fires SkillValue1 single shots through the inherited CastBall, each turned by a random angle
 * from 0 up to Angle/2 degrees to a random side of attackDirect.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * 指定角度发射（目前是单发没加动画）
 */
public class Skill_Cast_Line_Angle : Skill_Cast_Line
{
    /// <summary>
    /// 高速施放
    /// </summary>
    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        Destroy(gameObject, 0.5f);
        for(int j=(int)skillVo.SkillValue1;j>0;j--)
        { 
        int ranAngle =MathUtil.Range(0, (int)skillVo.Angle/2, MathRandomEnum.Magic);
        float cosA = Mathf.Cos(Mathf.PI * ranAngle / 180f);
        float x = attackDirect.normalized.x;
        float y = attackDirect.normalized.y;
        float sinA = 0;
        // With (x, y) normalized, x*x+y*y is 1 and the two roots are y*cos ± |x|*sin of ranAngle,
        // the sine of the aim turned either way; for aim (1, 0) and 30 degrees, det is 1, giving
        // ±0.5 with cosB 0.866.
        float det = 4 * y * y * cosA * cosA - 4 * (x * x + y * y) * (cosA * cosA - x * x);
        if (det < 0)
        {
            det = 0;
        }
        if (MathUtil.Range(0,10000, MathRandomEnum.Magic) > 5000)
        {
          
            sinA = (2 * y * cosA + Mathf.Sqrt(det)) / 2*(x * x + y * y);
        }
        else
        {
            sinA = (2 * y * cosA - Mathf.Sqrt(det)) / 2 * (x * x + y * y);
        }
            if (float.IsNaN(sinA))
            {
                sinA = 1;
            }
            // cosB takes the sign of attackDirect.x so the shot stays on the aim's side.
            float cosB = attackDirect.x > 0 ? Mathf.Sqrt(1 - sinA * sinA) : -Mathf.Sqrt(1 - sinA * sinA);
            Vector2 dir = new Vector2(cosB, sinA);
            Vector3 castPos = (Vector3)((Vector2)caster.attackPos.position + dir.normalized * 0.04f);
            if (magicRes.ContainsKey("CastEffect"))
            {
                Destroy(Instantiate(magicRes["CastEffect"], castPos, Quaternion.identity), 2);
            }
            CastBall(castPos, dir);
        }
     
    }
}
