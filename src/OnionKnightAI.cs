/*
 * Runs an onion knight's per-frame decision loop, choosing skill 0 normally and skill 1 within 0.2
 * s of being hit. With a target and a chosen skill, it attacks when closer than the skill range
 * and otherwise calls MoveTo. With no skill or no target it idles.
 */
using System.Collections;

public class OnionKnightAI : AIBase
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
                // Example: hit at time 10.0 and checked at 10.15, the elapsed 0.15 is not over
                // 0.2, so SelectSkill(1) is tried. At 10.3 it is skill 0.
                if (UnityEngine.Time.time - actor.beHitTime > 0.2f)
                {
                    if (SelectSkill(0))
                    {
                        float distance = CommonUtil.Distance(actor, actor.targetObject);
                        // Range is the skill Distance scaled by MapManager.textSize, e.g. 3 × 0.5
                        // = 1.5, and the distance must be strictly below it.
                        float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
                        if (distance < shotRangge)
                        {
                            Attack();
                            // One frame passes before the magic flags are polled. The loop then
                            // holds until hasCreateMagic is false and magicBase is null, so no new
                            // choice starts mid-attack.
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
                    if (SelectSkill(1))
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
            }
            else
            {
                Idle();
            }

            yield return null;
        }
    }
}
