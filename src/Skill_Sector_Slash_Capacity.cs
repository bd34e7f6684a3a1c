/*
 * A charged sector slash: starting the skill plays the ready animation, and the strike itself
 * happens in MagicDestory, when the charge ends. It spawns the main effect turned along
 * attackDirect, plays the attack animation, damages actors inside a cone and then processes
 * scenery inside the same cone. Both passes use the same three tests. The target must be closer
 * than ShotRange * MapManager.textSize, within half of skillVo.Angle of attackDirect, and have no
 * wall between it and the caster, found by a raycast against LayerUtil.WallMasks().
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Sector_Slash_Capacity : Skill_Capacity
{
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
    }

    public override void MagicDestory()
    {
        base.MagicDestory();
        // 播放技能特效
        if (this.magicRes.ContainsKey("MainEffect"))
        {
            // The effect spawns 0.1 units ahead of the caster along the aim direction.
            GameObject effect = GameObject.Instantiate(this.magicRes["MainEffect"], caster.currPos + (Vector3)(this.attackDirect.normalized * 0.1f), Quaternion.identity);
            ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particles.Length; i++)
            {
                var main = particles[i].main;
                // startRotation is in radians. It is the angle from Vector2.left, negated when the
                // aim points downward, minus 90 degrees. For example, aim (0,1) gives 90 - 90 = 0,
                // and aim (1,0) gives 180 - 90 = 90 degrees, which is PI/2.
                main.startRotation = Mathf.PI / 180 * ((attackDirect.y < 0 ? -Vector2.Angle(attackDirect, Vector2.left) : Vector2.Angle(attackDirect, Vector2.left)) - 90);
            }
            // 根据角度生成特效
            if (this.attackDirect.x > 0)
            {
                // Rightward aims are mirrored with a Y rotation of 180, and Z is the unsigned
                // angle from up. For example, aim (1,0) gives Z = 90.
                effect.transform.eulerAngles = new Vector3(0, 180, Vector2.Angle(this.attackDirect.normalized, Vector2.up));
            }
            else
            {
                effect.transform.eulerAngles = new Vector3(0, 0, Vector2.Angle(this.attackDirect.normalized, Vector2.up));
            }
        }
        caster.animationManager.Play(AnimationName.Skill_Attack1);
        // 获取伤害列表
        DoDamage();
        // 环境破坏
        EnvirProcess();
    }

    private void DoDamage()
    {
        // DamageList returns candidates within a circle of this radius, and the cone test below
        // narrows them.
        List<Actor> actor = CommonUtil.DamageList(caster, skillVo, caster.currPos, skillVo.ShotRange * MapManager.textSize);
        for (int i = actor.Count - 1; i > -1; i--)
        {
            // 距离计算
            Vector3 v1 = caster.currPos;
            Vector3 v2 = actor[i].currPos;
            Vector3 result = v2 - v1;
            // 角度计算
            float angle = Mathf.Acos(Vector3.Dot(this.attackDirect.normalized, result.normalized)) * 180 / Mathf.PI;
            // The equality check accepts a target lying exactly on the aim line. There, rounding
            // can push the dot product past 1, so Acos returns NaN and the angle comparison fails.
            if (angle < skillVo.Angle / 2.0f || this.attackDirect.normalized == (Vector2)result.normalized)
            {
                // 去除被墙挡住的实体
                if (null == Physics2D.Raycast(caster.currPos, v2 - v1, result.magnitude, LayerUtil.WallMasks()).collider)
                {
                    if (this.magicRes.ContainsKey("HitEffect"))
                    {
                        // The hit effect is parented to the actor so it follows it, and it is
                        // destroyed after 1.5 s.
                        GameObject.Destroy(GameObject.Instantiate(this.magicRes["HitEffect"], actor[i].transform), 1.5f);
                    }
                    // The unnormalized caster-to-target vector is passed as the hit direction.
                    actor[i].ReduceHp(caster, skillVo, result, 0);
                }
            }
        }
    }

    protected void EnvirProcess()
    {
        List<SceneItem> listItem = new List<SceneItem>();
        // The scan covers a 9x9 block of grid cells, offsets -4 to 4, around the caster's cell.
        // Cells outside that block are never reached, even if ShotRange is larger.
        Vector2 gridPos = MapManager.GetGrid(caster.transform.position);
        for (int i = -4; i < 5; i++)
        {
            for (int j = -4; j < 5; j++)
            {
                Vector2 grid = new Vector2((int)gridPos.x + i, (int)gridPos.y + j);
                Vector2 pos = MapManager.GetPos(grid);
                Vector2 distanceEnvironment = pos - (Vector2)caster.currPos;
                float distance = distanceEnvironment.magnitude;
                // 满足距离条件
                if (distance < skillVo.ShotRange * MapManager.textSize)
                {
                    float angle = Mathf.Acos(Vector3.Dot(this.attackDirect.normalized, distanceEnvironment.normalized)) * 180 / Mathf.PI;
                    // 满足角度条件
                    if (angle < skillVo.Angle / 2.0f || this.attackDirect.normalized == distanceEnvironment.normalized)
                    {
                        // If nothing blocks the ray, the cell position itself is processed.
                        // Otherwise the blocking SceneItem is processed instead.
                        RaycastHit2D hit = Physics2D.Raycast(caster.currPos, distanceEnvironment, distanceEnvironment.magnitude, LayerUtil.WallMasks());
                        if (null == hit.collider)
                            SceneManager.EnvirProcess(pos, skillVo.Display);
                        else
                        {
                            SceneItem factTouch = hit.collider.GetComponent<SceneItem>();
                            // 去除重复的实体
                            if (factTouch != null)
                                if (!listItem.Contains(factTouch))
                                {
                                    // listItem makes a wall item that blocks rays to several cells
                                    // get processed only once per cast.
                                    listItem.Add(factTouch);
                                    SceneManager.EnvirProcess(pos, skillVo.Display, factTouch);
                                }
                        }
                    }
                }
            }
        }
        listItem.Clear();
    }
}
