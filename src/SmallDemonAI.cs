/*
 * Runs a small demon's per-frame loop with two modes chosen by CurrHp(0, 0.3f). When that holds,
 * it tries SelectSkill(1) and retreats with MoveAway if no skill is available; otherwise it uses
 * FindSkill and wanders with MoveAround when none is found. In both modes a skill leads to Attack
 * inside range or MoveTo outside it, and with no target it idles.
 */
using System.Collections;
using UnityEngine;

public class SmallDemonAI : AIBase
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

                if (CurrHp(0, 0.3f))
                {
                    if (SelectSkill(1))
                    {
                        float distance = CommonUtil.Distance(actor, actor.targetObject);
                        float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
                        // The comparison is strict, so at exactly the skill range it calls MoveTo,
                        // not Attack.
                        if (distance < shotRangge)
                        {
                            Attack();
                            // After Attack it waits a frame, then until hasCreateMagic is false
                            // and magicBase is null, so the HP mode is not rechecked mid-attack.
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
                        MoveAway();
                    }
                }
                else  if (FindSkill())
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
                    MoveAround();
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
