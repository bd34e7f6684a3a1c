/*
 * A solid shield wall that damages damageable actors only when they touch it within 0.1 seconds of
 * SetData. Later contacts reach Handle but are ignored, and the wall itself stays until Duration
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldWallDamage : ShieldWall
{
    private float damageTime;
    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        // End of the damage window: a wall made at t=5.0 hurts only contacts before t=5.1.
        damageTime = Time.time + 0.1f;
    }

    protected override void Handle(GameObject go)
    {
        if (Time.time > damageTime)
        {
            return;
        }

        Actor target = go.GetComponent<Actor>();
        if (target != null)
        {
            if (CommonUtil.CanDamage(caster, target, skillVo))
            {
                target.ReduceHp(caster, skillVo, Vector2.zero, 0);
            }
        }
    }
}
