/*
 * A one-shot area hit. SetData spawns MainEffect, schedules destruction after Duration, adds a
 * kinematic body with a small trigger circle, and runs EnvirProcess at its position. Damage can
 * only land during the first 0.1 seconds. After that, Dispose makes the collider solid for
 * SkillSubType 2 and disables it otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Wave : MagicEffectBase
{
    public CircleCollider2D collider2;
    private bool canDamage = false;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        GameObject.Instantiate(magicRes["MainEffect"], transform);

        Destroy(gameObject, skillVo.Duration);

        canDamage = true;
        // A kinematic Rigidbody2D lets the trigger report contacts without physics moving the
        // object.
        gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        collider2 = gameObject.AddComponent<CircleCollider2D>();
        collider2.isTrigger = true;
        collider2.radius = 0.1f;

        if (skillVo.SkillSubType == 2)
        {
            gameObject.AddComponent<BreakItem>();
        }

        SceneManager.EnvirProcess(transform.position, skillVo.Display, null);
        StartCoroutine(Dispose());
    }

    private IEnumerator Dispose()
    {
        yield return new WaitForSeconds(0.1f);
        if (skillVo.SkillSubType == 2)
        {
            // For SkillSubType 2 the circle stays as a solid collider after the damage window.
            collider2.isTrigger = false;
        }
        else
        {
            collider2.enabled = false;
        }
        canDamage = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!canDamage) return;
        Actor enemy = collision.GetComponent<Actor>();
        if (enemy != null && enemy != caster)
        {
            // Each actor other than the caster entering within the window is damaged, with direct
            // as the hit direction.
            enemy.ReduceHp(caster, skillVo, direct);
        }
    }
}
