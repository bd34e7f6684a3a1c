using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trap placed by a skill. It shows MainEffect and lasts Duration; the first hostile walker to
/// step on it takes the skill's buff and damage, and the trap is used up.
/// </summary>
public class HuntingTrap : MagicEffectBase
{
    protected GameObject itemFX;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        if (magicRes.ContainsKey("MainEffect"))
        {
            itemFX = Instantiate(magicRes["MainEffect"], transform.position, Quaternion.identity);
            Destroy(itemFX, skillVo.Duration);
        }
        Destroy(gameObject, skillVo.Duration);

        var rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        var collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = MapManager.textSize * skillVo.DamageRange;
    }

    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        // Something unavailable placed right on it removes the trap.
        if (collision.gameObject.layer.IsNotAvailable() && Vector2.Distance(collision.transform.position, transform.position) < 0.1f)
        {
            Destroy(itemFX);
            Destroy(gameObject);
            return;
        }
        Actor target = collision.GetComponent<Actor>();
        if (target != null && CommonUtil.CanDamage(caster, target, skillVo) && !target.isFly)
        {
            if (magicRes.ContainsKey("SubEffect"))
            {
                Destroy(Instantiate(magicRes["SubEffect"], transform.position, Quaternion.identity), 1.0f);
            }
            target.AddBuff(caster, skillVo);
            target.ReduceHp(caster, skillVo, (target.transform.position - transform.position).normalized, 0);
            Destroy(itemFX);
            Destroy(gameObject);
        }
    }
}
