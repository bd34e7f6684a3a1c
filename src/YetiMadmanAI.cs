/*
 * Runs a yeti madman's per-frame loop that switches skill with actor.isAnger. When angry, it uses
 * SelectSkill(1) and calls MoveTo while its attack's magic is live whenever canMove is true. When
 * calm, it uses SelectSkill(0) and issues no movement until the magic ends. In both states it
 * calls MoveTo when the target is beyond range, and it idles when no skill or no target is found.
 */
using System.Collections;
using UnityEngine;

public class YetiMadmanAI : AIBase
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
                if(actor.isAnger)
                {
                    if (SelectSkill(1))
                    {
                        float distance = CommonUtil.Distance(actor, actor.targetObject);
                        float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
                        if (distance < shotRangge)
                        {
                            Attack();
                            yield return null;
                            // canMove is checked on each frame of the wait, so MoveTo may run on
                            // some frames and not others while the attack plays.
                            while (actor.hasCreateMagic || actor.magicBase != null)
                            {
                                if(canMove)
                                {
                                    MoveTo();
                                }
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
                else if (SelectSkill(0))
                {
                    float distance = CommonUtil.Distance(actor, actor.targetObject);
                    // Range example: Distance 2 and textSize 1 give 2, so a target 1.5 away is
                    // attacked.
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
