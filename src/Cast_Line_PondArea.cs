using UnityEngine;

/// <summary>
/// Straight projectile that leaves a pond of the skill's element where it ends.
/// </summary>
public class Cast_Line_PondArea : Cast_Line_PondFire
{
    protected override void AddPond(GameObject go)
    {
        go.AddComponent<PondArea>().SetData(skillVo);
    }
}
