/*
 * Base for shield objects. SetData tags the object Shield, moves it to the Wall layer, adds a
 * kinematic body with a 0.1 trigger and the main visual, and schedules removal after Duration.
 * Durability comes from SkillValue2, and ReduceHp wears it down. Contacts pass through
 * OnTriggerEnter2D to the Handle hook that subclasses override.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldBase : MagicEffectBase
{
    protected bool isDurability;

    protected uint maxHp;

    protected uint currHp;

    protected bool subeffect;

    protected GameObject mainEffect;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        maxHp = currHp = (uint)skillVo.SkillValue2;
        // A SkillValue2 of 0 makes the shield unbreakable, and ReduceHp then ignores every hit.
        isDurability = maxHp != 0;

        gameObject.tag = "Shield";
        gameObject.layer = LayerMask.NameToLayer("Wall");

        mainEffect = Instantiate(magicRes["MainEffect"], transform);

        var rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        var collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = 0.1f;

        Destroy(gameObject, skillVo.Duration);
    }

    public void ReduceHp(uint value)
    {
        if (isDurability)
        {
            // Hits below currHp are subtracted; any other hit breaks the shield. With currHp 50, a
            // hit of 30 leaves 20 and a following hit of 20 breaks it. Testing before subtracting
            // also keeps the unsigned value from wrapping.
            if (value < currHp)
            {
                currHp -= value;
            }
            else
            {
                if (magicRes.ContainsKey("SubEffect"))
                {
                    Destroy(Instantiate(magicRes["SubEffect"], transform.position, Quaternion.identity), 2.0f);
                }
                Destroy(gameObject);
            }
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        // Other shields skip the layer test, so shields never remove each other through it; any
        // other collider on an unavailable layer removes the shield before Handle runs.
        if (collision.gameObject.tag != "Shield")
        {
            if (collision.gameObject.layer.IsNotAvailable())
            {
                Destroy(gameObject);
                return;
            }
        }

        Handle(collision.gameObject);
    }

    protected virtual void Handle(GameObject go)
    {

    }

    protected virtual void DamageTarget()
    {

    }
}
