/*
 * Runs a pet's per-frame loop. Once any lock clears, it needs both a target and a skill from
 * FindSkill; it attacks when the target is within the skill range, calls MoveTo when it is not,
 * and idles otherwise.
 */
using System.Collections;
using UnityEngine;

public class PetNormalAI : AIBase
{
    protected override IEnumerator StartAI()
    {
        while (!actor.isDestroy)
        {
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
                        // Holds the loop until hasCreateMagic is false and magicBase is null, so
                        // the pet makes no new choice meanwhile.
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
