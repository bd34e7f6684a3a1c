/*
 * Runs a stud monster that starts as an egg, then follows the plain target, skill, attack or move
 * loop. The egg phase runs once, on the first pass and before the lock check, so IsLock cannot
 * delay it. After that the loop matches PetNormalAI's.
 */
using System.Collections;
using UnityEngine;

public class StudAI : AIBase
{
    bool isEgg;
    protected override void Awake()
    {
        base.Awake();
        isEgg = true;
    }
    protected override IEnumerator StartAI()
    {
        while (!actor.isDestroy)
        {
            if (isEgg)
            {
                isEgg = false;
                actor.animationManager.Play("EggsIdle");
                // The egg time is ParameterValue in seconds, e.g. "2.5" waits 2.5 s, and
                // float.Parse throws if it is not a number.
                yield return new WaitForSeconds(float.Parse(actor.actorData.cfgVo.ParameterValue));
                // A stud that died while an egg skips EggsBroken and its 0.35 s wait.
                if (!actor.isDead)
                {
                    actor.animationManager.Play("EggsBroken");
                    yield return new WaitForSeconds(0.35f);
                }
                
            }

            while (IsLock())
            {
                yield return null;
            }

            if (FindTarget())
            {
                if (FindSkill())
                {
                    float distance = CommonUtil.Distance(actor, actor.targetObject);
                    float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
                    if (distance < shotRangge)
                    {
                        Attack();
                        yield return null;
                        while (actor.hasCreateMagic || actor.magicBase != null)
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        MoveTo();
                    }

                }
                else
                {
                    Idle();
                }
            }
            else
            {
                Idle();
            }

            yield return null;
        }
    }
}
