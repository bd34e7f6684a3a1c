/*
 * Runs a yeti's per-frame loop in which CurrHp(0, 0.5f) changes only what happens when FindSkill
 * finds nothing. Both branches attack inside the skill range and call MoveTo outside it. Without a
 * skill, the CurrHp branch idles while the other calls MoveAway, and with no target it idles.
 */
using System.Collections;
using UnityEngine;

public class Yeti2AI : AIBase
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
                if (CurrHp(0, 0.5f))
                {
                    if (FindSkill())
                    {
                        float distance = CommonUtil.Distance(actor, actor.targetObject);
                        float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
                        // Range example: Distance 4 and textSize 0.5 give 2, so a target 1.9 away
                        // is attacked and one 2.0 away is approached.
                        if (distance < shotRangge)
                        {
                            Attack();
                            // Waits one frame, then until the attack's magic ends, before the HP
                            // check runs again.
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
                else if (FindSkill())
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
                    // Reached only when CurrHp(0, 0.5f) is false and no skill is found.
                    MoveAway();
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
