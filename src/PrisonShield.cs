/*
 * Places a small trigger that, on touching a damageable actor, springs a ring of eight damaging
 * shield walls around its position and disappears. It also ends after Duration or on touching an
 * unavailable layer. In those cases isTrigger stays false, so OnDestroy spawns the SubEffect
 * visual; a sprung trap sets isTrigger first and skips it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrisonShield : MagicEffectBase
{
    bool isTrigger;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        var rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        var collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = 0.05f;

        GameObject go;

        go = Instantiate(magicRes["MissEffect"], transform);

        Destroy(gameObject, skillVo.Duration);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsNotAvailable())
        {
            Destroy(gameObject);
        }
        else
        {
            Actor target = collision.GetComponent<Actor>();
            if (CommonUtil.CanDamage(caster, target, skillVo))
            {
                int num = 8;
                for (int i = 0; i < num; i++)
                {
                    GameObject go = new GameObject();
                    // 360/8 is 45, so the walls sit 45 degrees apart on a 0.25 radius; for i=2,
                    // Vector2.up turns 90 degrees counterclockwise to (-1,0), placing that wall
                    // 0.25 to the left.
                    go.transform.position = transform.position + Quaternion.AngleAxis(i * (360 / num), Vector3.forward) * Vector2.up * 0.25f;
                    // Each wall starts as a bare object; ShieldWallDamage then adds its body,
                    // colliders and main visual from the same magicRes.
                    go.AddComponent<ShieldWallDamage>().SetData(caster, skillVo, Vector2.zero, magicRes);
                    Destroy(go, skillVo.Duration);
                }

                isTrigger = true;
                Destroy(gameObject);
            }
        }
    }

    private void OnDestroy()
    {
        if (!isTrigger)
        {
            GameObject go;
            go = Instantiate(magicRes["SubEffect"], transform.position, Quaternion.identity);

            Destroy(go, 2.0f);
        }
    }
}
