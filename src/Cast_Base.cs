/*
 * Straight-flying projectile behind the Cast_* skills. SetData adds a kinematic trigger, derives a
 * per-frame step and an expiry time from the skill data, and turns the sprite and particles along
 * direct. Update moves it and disposes it when FlyTime runs out. A trigger contact runs Shoot,
 * which breaks scene items, damages shields, hits the touched actor and applies splash. The
 * subclasses here change this by overriding Update, TargetDamage, AddHp and Dispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Cast_Base : MagicEffectBase
{
    protected float speed;
    protected float destoryTime;
    protected CircleCollider2D collider2;
    protected GameObject bullet;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, UnityEngine.Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        var rb = gameObject.AddComponent<Rigidbody2D>();
        rb.bodyType = RigidbodyType2D.Kinematic;
        collider2 = gameObject.AddComponent<CircleCollider2D>();
        collider2.isTrigger = true;
        collider2.radius = 0.05f;
        // The step is per frame, not per second: BulletSpeed 10 moves 0.35 units on every Update
        // whatever the frame time.
        speed = skillVo.BulletSpeed * 0.035f;
        destoryTime = Time.time + skillVo.FlyTime;
        // Vector2.Angle is unsigned (0 to 180), so rightward shots are mirrored with a 180° Y
        // rotation and reuse the same Z angle as leftward ones.
        if (direct.x > 0)
        {
            transform.eulerAngles = new Vector3(0, 180, Vector2.Angle(direct.normalized, Vector2.up));
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 0, Vector2.Angle(direct.normalized, Vector2.up));
        }

        if (magicRes.ContainsKey("MainEffect"))
        {
            bullet = UnityEngine.Object.Instantiate(magicRes["MainEffect"], transform);
            var main = bullet.GetComponentsInChildren<ParticleSystem>();
            if (main != null && main.Length > 0)
            {
                for (int i = 0; i < main.Length; i++)
                {
                    var mainModule = main[i].main;
                    // Gives a 0 to 360° angle from Vector2.left, subtracts 90 and converts to
                    // radians: up (0,1) gives 0, right (1,0) gives 90°, and down (0,−1) gives
                    // 360−90−90 = 180°.
                    mainModule.startRotation = 0.017453292f * ((direct.y < 0 ? (360 - Vector2.Angle(direct, Vector2.left)) : Vector2.Angle(direct, Vector2.left)) - 90);
                }
            }
        }
    }

    protected virtual void Update()
    {
        // Moving along the normalized direction means steering subclasses change only the heading,
        // never the speed.
        transform.position += (Vector3)direct.normalized * speed;
        if (Time.time > destoryTime)
        {
            Dispose(true);
        }
    }

    protected virtual void OnTriggerEnter2D(UnityEngine.Collider2D collision)
    {
        Shoot(collision);
    }
    protected virtual void Shoot(UnityEngine.Collider2D collision)
    {
        if (!LayerUtil.IsDamageLayer(collision.gameObject.layer))
        {
            return;
        }
        Actor actorObject = collision.gameObject.GetComponent<Actor>();
        // Only an actor that CanDamage rejects stops here; a damage-layer object without an Actor
        // carries on as a non-actor hit.
        if (actorObject != null && !CommonUtil.CanDamage(caster, actorObject, skillVo))
        {
            return;
        }
        ShowSubEffect();
        bool isRangeDamage = false;
        if (collision != null)
        {
            SceneItem sceneItem = collision.gameObject.GetComponent<SceneItem>();
            if (skillVo.AttackType == 2 || skillVo.AttackType == 1)
            {
                if (sceneItem != null)
                {
                    sceneItem.Break();
                }
            }
            ShieldBase shieldBase = collision.gameObject.GetComponent<ShieldBase>();
            if (shieldBase != null)
            {
                shieldBase.ReduceHp(CommonUtil.GetDamage(skillVo.BaseDamage, addPower));
            }
            // Direct damage comes first, then splash that excludes this actor. Dispose then shows
            // the hit effect and destroys the bullet, and EnvirProcess still runs below because
            // Destroy only takes effect at frame end.
            if (actorObject != null)
            {
                isRangeDamage = true;
                TargetDamage(actorObject);
                RangeDamage(actorObject);
                Dispose();
            }
            SceneManager.EnvirProcess(transform.position, skillVo.Display, sceneItem);
        }
        else
        {
            SceneManager.EnvirProcess(transform.position, skillVo.Display, null);
        }
        // A non-actor hit splashes everyone in range and calls Destroy directly, which bypasses
        // any subclass Dispose override.
        if (!isRangeDamage)
        {
            ShowHitEffect();
            RangeDamage(null);
            Destroy(gameObject);
        }
    }

    protected virtual void TargetDamage(Actor actorObject)
    {
        if (magicRes.ContainsKey("HitEffect"))
        {
            Destroy(Instantiate(magicRes["HitEffect"], actorObject.transform.position, Quaternion.identity), 2);
        }
        AddHp();
        actorObject.ReduceHp(caster, skillVo, direct, addPower);
    }

    protected virtual void RangeDamage(Actor excludeActor)
    {
        var list = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = list.Count - 1; i > -1; i--)
        {
            if (list[i] == excludeActor)
            {
                continue;
            }
            list[i].ReduceHp(caster, skillVo, (list[i].currPos - transform.position).normalized, addPower);
        }
    }
    protected void ShowHitEffect()
    {
        if (magicRes.ContainsKey("HitEffect"))
        {
            Destroy(Instantiate(magicRes["HitEffect"], transform.position, Quaternion.identity), 2);
        }
    }
    protected virtual void ShowSubEffect()
    {
        if (magicRes.ContainsKey("SubEffect"))
        {
            Destroy(Instantiate(magicRes["SubEffect"], transform.position, Quaternion.identity), 2);
        }
    }

    protected virtual void Dispose(bool bol = false)
    {
        ShowHitEffect();
        Destroy(gameObject);
    }

    protected virtual void AddHp()
    {
        // An AddHp above 1 is a flat heal, while 1 or below is a fraction of maxHp: 50 heals 50,
        // and 0.1 with maxHp 2000 heals 200.
        caster.AddHp(skillVo.AddHp > 1 ? (uint)skillVo.AddHp : (uint)(skillVo.AddHp * (float)caster.actorData.maxHp));
    }
}
