/// <summary>
/// Homing projectile that chains between enemies. Each actor hit spawns a fresh Cast_Follow_Bouncy
/// just past it, with one fewer bounce and aimed at a different enemy. The new projectile ignores
/// the actor it came from, and the caster heals only when standing near the actor struck.
/// </summary>
public class Cast_Follow_Bouncy : Cast_Follow_Normal
{
    public Actor damageActor;
    public Actor actorObject;
    /// <summary>
    /// With the default 3, the first hit spawns a bounce holding 2, that one spawns a bounce
    /// holding 1, and that one spawns none: three hits in all.
    /// </summary>
    public uint level = 3;//弹跳次数

    protected override void OnTriggerEnter2D(UnityEngine.Collider2D collision)
    {
        Actor actorObject = collision.gameObject.GetComponent<Actor>();
        // The new bounce starts right next to the actor it came from, so contact with that actor
        // is skipped.
        if (actorObject != null && actorObject == damageActor)
        {
            return;
        }
        base.OnTriggerEnter2D(collision);
    }

    protected override void Follow()
    {
        if (followTarget == null || followTarget.isDead || UnityEngine.Vector2.Distance(followTarget.transform.position, transform.position) > skillVo.ShotRange * MapManager.textSize)
        {
            followTarget = CommonUtil.FindEnemy(caster, transform.position, skillVo.ShotRange * MapManager.textSize, damageActor);
        }
        if (followTarget != null)
        {
            // A factor of 0.98 × TrackValue turns almost all the way toward the target each frame.
            direct = UnityEngine.Vector3.Lerp(direct.normalized, (followTarget.currPos - transform.position).normalized, 0.98f * skillVo.TrackValue);
        }
    }
    protected override void TargetDamage(Actor target)
    {
        actorObject = target;
        BouncyBall();
        base.TargetDamage(actorObject);
    }

    private void BouncyBall()
    {
        if (level > 1)
        {
            level--;
            var pos = actorObject.currPos + (UnityEngine.Vector3)direct * 0.1f;
            var go = new UnityEngine.GameObject();
            go.transform.position = pos;
            // Fields are set before SetData and before the first Update, so the new bullet starts
            // with its target, remaining bounces and excluded actor.
            var bouncy = go.AddComponent<Cast_Follow_Bouncy>();
            bouncy.followTarget = CommonUtil.FindEnemy(caster, transform.position, skillVo.ShotRange * MapManager.textSize, actorObject);
            bouncy.level = level;
            bouncy.damageActor = actorObject;
            bouncy.SetData(caster, skillVo, direct, magicRes, addPower);
        }
    }

    protected override void AddHp()
    {
        if (UnityEngine.Vector2.Distance(caster.transform.position, actorObject.transform.position) < skillVo.DamageRange * MapManager.textSize)
        {
            caster.AddHp((uint)(skillVo.AddHp * caster.actorData.maxHp));
        }
    }
}
