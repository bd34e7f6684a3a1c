/// <summary>
/// Shard that flies from where it was placed toward a random nearby point over the skill's Duration
/// and is destroyed on arrival. A small kinematic trigger gives a direct hit on the first
/// damageable actor it touches, which also ends the flight early. OnDestroy then deals splash
/// damage around the final point to every other actor in DamageRange, so the directly hit actor is
/// not damaged twice.
/// </summary>
public class Burst : MagicEffectBase
{
    /// <summary>
    /// The actor hit directly, which the splash skips; it stays null if the shard simply timed out,
    /// and then the splash hits everyone in range.
    /// </summary>
    private Actor targetActor;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, UnityEngine.Vector2 direct_, System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> magicRes_, float addPower_ = 0f)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        UnityEngine.Object.Instantiate(magicRes["MainEffect"], transform);
        // The kinematic Rigidbody2D lets the trigger collider raise OnTriggerEnter2D while the
        // tween, not physics, moves the object.
        var rb = gameObject.AddComponent<UnityEngine.Rigidbody2D>();
        rb.bodyType = UnityEngine.RigidbodyType2D.Kinematic;
        var col = gameObject.AddComponent<UnityEngine.CircleCollider2D>();
        col.isTrigger = true;
        col.radius = 0.05f;
        // Each axis offset is drawn separately, so the end point lies in a square: with ShotRange
        // 2 it can be up to 2 × textSize away on x and y, about 2.83 × textSize along a diagonal.
        var rangeX = MathUtil.Range(-1 * skillVo.ShotRange * MapManager.textSize, skillVo.ShotRange * MapManager.textSize, MathRandomEnum.Magic);
        var rangeY = MathUtil.Range(-1 * skillVo.ShotRange * MapManager.textSize, skillVo.ShotRange * MapManager.textSize, MathRandomEnum.Magic);
        var initPos = transform.position;
        var endPos = initPos + new UnityEngine.Vector3(rangeX, rangeY, 0);
        DG.Tweening.DOTween.To(() => initPos, p => this.transform.position = p, endPos, skillVo.Duration);
        UnityEngine.Object.Destroy(gameObject, skillVo.Duration);
    }

    private void OnTriggerEnter2D(UnityEngine.Collider2D collision)
    {
        if (LayerUtil.IsDamageLayer(collision.gameObject.layer))
        {
            var actorObject = collision.gameObject.GetComponent<Actor>();
            if (actorObject != null && CommonUtil.CanDamage(caster, actorObject, skillVo))
            {
                targetActor = actorObject;
                if (magicRes.ContainsKey("HitEffect"))
                {
                    UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["HitEffect"], actorObject.currPos, UnityEngine.Quaternion.identity), 2);
                }
                actorObject.ReduceHp(caster, skillVo);
                UnityEngine.Object.Destroy(gameObject);
            }
        }
    }

    private void OnDestroy()
    {
        if (magicRes.ContainsKey("SubEffect"))
        {
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["SubEffect"], transform.position, UnityEngine.Quaternion.identity), 2);
        }
        var list = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = list.Count - 1; i > -1; i--)
        {
            if (targetActor == list[i])
            {
                continue;
            }
            if (magicRes.ContainsKey("HitEffect"))
            {
                UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["HitEffect"], list[i].currPos, UnityEngine.Quaternion.identity), 2);
            }
            list[i].ReduceHp(caster, skillVo, (list[i].currPos - transform.position).normalized);
        }
    }
}
