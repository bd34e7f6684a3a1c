/*
 * An immune volcano that alternates between erupting (skill 0, then skill 1) and a 13-second
 * sleep. A cold buff taken through damage buff id 3 while awake cuts the eruption short with a
 * 6-second sleep. Any positive hit while asleep wakes it to erupt at once.
 */
using System.Collections;
using UnityEngine;

public class Volcano : Monster
{
    private bool isSleep;
    protected override void Start()
    {
        base.Start();
        isImmune = true;

        if (headBar != null)
            headBar.gameObject.SetActive(false);

        StartCoroutine(StartAttack());
    }

    /// <summary>
    /// Empty override, so healing has no effect.
    /// </summary>
    public override void AddHp(uint value)
    {

    }

    public override void AddBuff(Actor caster, uint damageBuffId, uint buffFigure)
    {
        // Buffs are ignored while asleep, so cold cannot restart a running sleep.
        if (isSleep)
            return;

        if (damageBuffId == 3)
        {
            base.AddBuff(caster, damageBuffId, buffFigure);
            if (HasBuffType(BuffType.Cold))
            {
                ClearMagic();

                isSleep = true;
                StopAllCoroutines();
                StartCoroutine(StartSleep(6f));
            }
        }
    }

    /// <summary>
    /// base.ReduceHp_ is not called, so hits serve only to wake it.
    /// </summary>
    protected override void ReduceHp_(Actor caster, uint damageValue)
    {
        if (damageValue > 0 && isSleep)
        {
            isSleep = false;
            StopAllCoroutines();
            StartCoroutine(StartAttack());
        }
    }

    IEnumerator StartAttack()
    {
        isSleep = false;
        yield return null;
        animationManager.Play(AnimationName.Awake);

        SkillManager.UseMagic(this, actorData.skills[0].skillVo, false);
        while (hasCreateMagic || magicBase != null)
            yield return null;

        SkillManager.UseMagic(this, actorData.skills[1].skillVo, false);
        while (hasCreateMagic || magicBase != null)
            yield return null;

        // Each coroutine starts the next one as it ends, which keeps the erupt and sleep cycle
        // going.
        isSleep = true;
        StartCoroutine(StartSleep(13f));
    }

    IEnumerator StartSleep(float s)
    {
        isSleep = true;
        animationManager.Play(AnimationName.Sleep);
        yield return new WaitForSeconds(s);
        StartCoroutine(StartAttack());
    }
}
