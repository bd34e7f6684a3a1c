/*
 * Makes the shield a solid obstacle by adding a second, non-trigger circle of the same 0.1 radius
 * next to the trigger that ShieldBase already added.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldWall : ShieldBase
{
    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        var collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = false;
        collider2D.radius = 0.1f;
    }
}
