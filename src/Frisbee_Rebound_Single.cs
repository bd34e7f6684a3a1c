using UnityEngine;

/// <summary>
/// Boomerang: flies out for half its FlyTime, then turns back to the caster and ends on reaching
/// it. Each leg hits an actor once.
/// </summary>
public class Frisbee_Rebound_Single : Frisbee_Line_Normal
{
    private bool isBack;

    protected override void Update()
    {
        if (!isBack && Time.time > destoryTime - skillVo.FlyTime / 2)
        {
            isBack = true;
            hitActors.Clear();
        }
        if (isBack)
        {
            direct = caster.currPos - transform.position;
            if (direct.magnitude < speed)
            {
                Destroy(gameObject);
                return;
            }
        }
        base.Update();
    }
}
