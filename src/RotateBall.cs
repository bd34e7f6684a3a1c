/*
 * Spins a ball around the caster and removes it when its flight time ends or when it hits a
 * living, non-immune actor other than the caster. Each frame, Update places it on a circle around
 * the caster's current position plus offset. SetData fixes the circle radius and the end time;
 * Update advances the angle. RotateBird reuses these fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateBall : MagicEffectBase
{
    public Vector3 offset;
    protected float speed;
    protected float angle;
    protected float destoryTime;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        var rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        var collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = 0.05f;

        // speed holds ShotRange and serves as the orbit radius; Update scales it by
        // MapManager.textSize.
        speed = skillVo.ShotRange;
        // Charging extends the flight: FlyTime 3 with addPower 0.5 ends after 4.5 seconds.
        destoryTime = Time.time + skillVo.FlyTime * (1 + addPower);

        Instantiate(magicRes["MainEffect"], transform);
    }

    protected virtual void Update()
    {
        Vector2 selfDir = (Vector2)(Quaternion.AngleAxis(angle, Vector3.forward) * direct.normalized);
        Vector3 targetPos = caster.currPos + offset + (Vector3)selfDir * speed * MapManager.textSize;
        transform.position = targetPos;

        // The angle grows by BulletSpeed*2 degrees per frame, and positive angles about the
        // forward axis turn direct counterclockwise.
        angle += skillVo.BulletSpeed * 2;
        if (Time.time > destoryTime)
        {
            Destroy(gameObject);
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        Actor target = collision.gameObject.GetComponent<Actor>();
        if (target != null)
        {
            if (!target.isDead && !target.isImmune && target != caster)
            {
                if (magicRes.ContainsKey("HitEffect"))
                {
                    Destroy(Instantiate(magicRes["HitEffect"], target.transform.position, Quaternion.identity), 2.0f);
                }
                target.ReduceHp(caster, skillVo, (target.transform.position - transform.position).normalized, addPower);
                Destroy(gameObject);
            }
        }
    }
}
