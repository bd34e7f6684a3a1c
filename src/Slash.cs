/*
 * A brief melee hit. Its collider is disabled 0.1 seconds after SetData, so only actors
 * overlapping it in that window are damaged, each pushed along the cast direction, and the object
 * is removed after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slash : MagicEffectBase
{
    public Collider2D collider2;

    private void Awake()
    {
    }

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        Destroy(gameObject, 1.0f);

        StartCoroutine(Dispose());
    }

    private IEnumerator Dispose()
    {
        yield return new WaitForSeconds(0.1f);
        // collider2 is assigned outside this code and must be set before this line runs.
        collider2.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Actor target = collision.GetComponent<Actor>();
        if (target != null)
        {
            if (target != caster)
            {
                target.ReduceHp(caster, skillVo, direct, 0);
            }
        }
    }
}
