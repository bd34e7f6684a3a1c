using UnityEngine;

/// <summary>
/// Star projectile that bursts on the first actor it hits: SkillValue2 stars fly out from there,
/// spread evenly all round.
/// </summary>
public class Cast_Lined_MultStar : Cast_Line_Split
{
    protected override Vector2 SplitDirect(int i, int count)
    {
        return Quaternion.AngleAxis(i * 360f / count, Vector3.forward) * direct.normalized;
    }
}
