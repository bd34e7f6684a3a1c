/*
 * Plants a thorn trap that arms only after a delay. Start schedules Init after SkillValue2
 * seconds, and nothing can touch the trap until Init adds its body and trigger. Once armed, a
 * damageable actor that is not flying receives the skill's buff and then its damage, and the trap
 * is removed. SetData sets the fields itself and places MainEffect as a separate, unparented
 * object, so that object is destroyed explicitly.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThornsSeeds : HuntingTrap
{
    private void Start()
    {
        // Reads skillVo, so SetData must have run before Start; a SkillValue2 of 1.5 arms the trap
        // 1.5 seconds after it starts.
        Invoke("Init", skillVo.SkillValue2);
    }

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        caster = caster_;
        skillVo = skillVo_;
        direct = direct_;
        magicRes = magicRes_;
        addPower = addPower_;

        if (magicRes.ContainsKey("MainEffect"))
        {
            itemFX = Instantiate(magicRes["MainEffect"], transform.position, Quaternion.identity);
            Destroy(itemFX, skillVo.Duration);
        }

        Destroy(gameObject, skillVo.Duration);
    }

    private void Init()
    {
        var rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        var collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        // The trigger radius is DamageRange cells of textSize each.
        collider2D.radius = MapManager.textSize * skillVo.DamageRange;
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsNotAvailable() && Vector2.Distance(collision.transform.position, transform.position) < 0.1f)
        {
            Destroy(itemFX);
            Destroy(gameObject);
        }
        else
        {
            Actor target = collision.GetComponent<Actor>();
            if (target != null)
            {
                if (CommonUtil.CanDamage(caster, target, skillVo) && !target.isFly)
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
    }
}
