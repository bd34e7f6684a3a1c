/*
 * Orbits the caster like RotateBall, but with a slightly randomized radius and a follow that
 * trails behind its orbit point.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateBird : RotateBall
{
    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        // Draws the radius from MathUtil.Range with bounds 0.15 either side of ShotRange; with
        // ShotRange 1 the bounds are 0.85 and 1.15.
        speed = MathUtil.Range(speed - 0.15f, speed + 0.15f, MathRandomEnum.Private);
    }

    protected override void Update()
    {
        Vector2 selfDir = (Vector2)(Quaternion.AngleAxis(angle, Vector3.forward) * direct.normalized);
        Vector3 targetPos = caster.currPos + offset + (Vector3)selfDir * speed * MapManager.textSize;
        // Lerp from targetPos toward the current position at 0.98 keeps 98% of the current
        // position, so the bird closes 2% of the gap per frame: a gap of 1 shrinks to 0.98.
        transform.position = Vector3.Lerp(targetPos, transform.position, 0.98f);

        angle += skillVo.BulletSpeed * 2;
        if (Time.time > destoryTime)
        {
            Destroy(gameObject);
        }
    }
}
