/*
 * A melee brute. It attacks when the target is in range, walks toward it otherwise, circles it
 * with MoveAround while all skills cool down, and idles with no target. It holds still during a
 * cast until the magic is gone.
 */
using System.Collections;

public class GiantAI : AIBase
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
                        // Yields once, then waits out the cast before the next decision.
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
