/*
 * Timed boss bubble attack. StartMagic shows the aim and pre effects and the ready animation, and
 * after ReadyTime BubbleUp plays the attack animation, spawns the bubble and hooks
 * caster.executeAttack. On the third callback the bubble is removed and Down starts repeating,
 * dropping a BubbleWarning near the caster's target until SkillValue1 ticks have passed. A dead
 * caster cuts the sequence short.
 */
using System;
using UnityEngine;

public class World4_Boss_Appoint_SpitBubble_Magic : Skill_Appoint_Base
{
    private System.Random random;
    protected UnityEngine.GameObject bubbleWarning;
    private GameObject bubbleEffect;
    private int downNum;
    bool canStartDownCor;
    private int playAnimationNum;

    protected override void Awake()
    {
        base.Awake();
        random = MathUtil.GetRand();
        downNum = 0;
        playAnimationNum = 0;
    }

    protected override void StartMagic()
    {
        caster.attackPos.localPosition = new Vector3(0.087f, 0.379f, 0f);
        if (caster.isDead)
        {
            Destroy(gameObject);
            return;
        }
        AttackReady();

        // Invoke and InvokeRepeating name their methods by string, so renaming BubbleUp or Down
        // breaks the sequence without a compile error.
        this.Invoke("BubbleUp", skillVo.ReadyTime);
    }

    private void AttackReady()
    {
        if (magicRes.ContainsKey("AimEffect"))
        {
            aimEffect = UnityEngine.Object.Instantiate(magicRes["AimEffect"]);
        }
        endDirect = attackDirect = Vector2.zero;

        if (magicRes.ContainsKey("PreEffect"))
        {
            preEffect = Instantiate(magicRes["PreEffect"], caster.transform.position, Quaternion.identity);
        }
        caster.animationManager.Play(AnimationName.Skill_Attack2_Ready);
    }

    private void BubbleUp()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
            return;
        }

        caster.animationManager.Play(AnimationName.Skill_Attack2);
        bubbleEffect = Instantiate(magicRes["CastEffect"], caster.attackPos.position, Quaternion.identity);
        caster.executeAttack = ExecuteAttack;
    }

    protected override void ExecuteAttack()
    {
        if (!caster.isDead)
        {
            playAnimationNum += 1;
            // Only the third callback starts the drops: with SkillValue4 1 and Interval 0.5, the
            // first Down runs 1 s later and then every 0.5 s.
            if (playAnimationNum == 3)
            {
                Destroy(bubbleEffect);
                InvokeRepeating("Down", skillVo.SkillValue4, skillVo.Interval);
            }
            return;
        }
        Destroy(bubbleEffect);
        if (isDestory)
        {
            Destroy(gameObject);
        }
    }
    private void Down()
    {
        // With SkillValue1 5, the fifth tick is the last drop or skip; the sixth destroys the
        // object, which also stops the repeating Invoke.
        if (downNum >= skillVo.SkillValue1)
        {
            Destroy(gameObject);
            return;
        }
        if (target != null) endDirect = target.currPos - caster.attackPos.position;
        if (caster.targetObject == null)
        {
            // No target to drop near: the tick still counts so the skill ends on schedule.
            downNum++;
            return;
        }
        // The drop point lies within DamageRange map units of the caster's current target and is
        // chosen with the generator created in Awake.
        Vector2 pos = MapManager.FindPosByRange(caster.targetObject.transform.position, skillVo.DamageRange * MapManager.textSize, 0, random);
        bubbleWarning = UnityEngine.Object.Instantiate(magicRes["MainEffect"], (Vector3)pos, Quaternion.identity);
        bubbleWarning.AddComponent<World4_Boss_BubbleWarning>().SetData(caster, skillVo, Vector2.zero, magicRes);
        downNum++;
    }
}
