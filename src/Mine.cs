using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mine laid by a boss. The first damageable actor to touch it sets it off: everything within
/// DamageRange is hit. Unless set off it expires after Duration and plays the miss effect.
/// </summary>
public class Mine : MagicEffectBase
{
    private bool isExplosion;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        var rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        var collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = 0.05f;

        if (magicRes.ContainsKey("MainEffect"))
        {
            Instantiate(magicRes["MainEffect"], transform);
        }
        Destroy(gameObject, skillVo.Duration);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Laid on an unavailable spot, it is removed without going off.
        if (collision.gameObject.layer.IsNotAvailable())
        {
            Destroy(gameObject);
        }
        else if (!isExplosion && CommonUtil.CanDamage(caster, collision.GetComponent<Actor>(), skillVo))
        {
            Explosion();
        }
    }

    private void Explosion()
    {
        isExplosion = true;
        if (magicRes.ContainsKey("HitEffect"))
        {
            Destroy(Instantiate(magicRes["HitEffect"], transform.position, Quaternion.identity), 2.0f);
        }
        List<Actor> list = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = list.Count - 1; i > -1; i--)
        {
            list[i].ReduceHp(caster, skillVo, (list[i].transform.position - transform.position).normalized);
        }
        SceneManager.EnvirProcess(transform.position, skillVo.Display);
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (!isExplosion && magicRes.ContainsKey("MissEffect"))
        {
            Destroy(Instantiate(magicRes["MissEffect"], transform.position, Quaternion.identity), 2.0f);
        }
    }
}
