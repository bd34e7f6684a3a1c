/// <summary>
/// Projectile that steers toward an enemy from CommonUtil.FindEnemy before each move, and picks a
/// new target when its current one dies or leaves ShotRange.
/// </summary>
public class Cast_Follow_Normal : Cast_Base
{
    public Actor followTarget;
    protected override void Update()
    {
        Follow();
        base.Update();
    }

    protected virtual void Follow()
    {
        if (followTarget == null || followTarget.isDead || UnityEngine.Vector2.Distance(followTarget.transform.position, transform.position) > skillVo.ShotRange * MapManager.textSize)
        {
            followTarget = CommonUtil.FindEnemy(caster, transform.position, skillVo.ShotRange * MapManager.textSize);
        }
        if (followTarget != null)
        {
            // TrackValue 1 gives a lerp factor of 0.1, turning a tenth of the way toward the
            // target each frame.
            direct = UnityEngine.Vector3.Lerp(direct.normalized, (followTarget.currPos - transform.position).normalized, 0.1f * skillVo.TrackValue);
        }
    }
}
