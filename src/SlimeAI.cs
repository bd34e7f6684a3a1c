/*
 * Runs a slime's per-frame loop. With a target, it flees while it has a Scare buff and otherwise
 * attacks or approaches using a skill range enlarged by its scale. With no target it idles.
 */
using System.Collections;
using UnityEngine;

public class SlimeAI : AIBase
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
                if (actor.HasBuffType(BuffType.Scare))
                {
                    MoveAway();
                }
                else  if (FindSkill())
                {

                    float distance = CommonUtil.Distance(actor, actor.targetObject);
                    // Extra reach is (scale − 1) × collider radius, e.g. Distance 2, textSize 1,
                    // scale 1.5 and radius 0.4 give 2.2. obstacleCollider must be a
                    // CircleCollider2D, or the as-cast yields null and .radius throws.
                    float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize + (actor.scale - 1) * (actor.obstacleCollider as CircleCollider2D).radius;
                    if(distance < shotRangge)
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
               
            }
            else
            {
                Idle();
            }

            yield return null;
        }
    }
}
