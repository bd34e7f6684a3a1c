/*
 * Same loop as the chase-and-strike AI, except an out-of-range target triggers MoveAway instead of
 * a chase. MoveAway only reacts when the target is closer than awayDistance, so a distant target
 * leaves the actor standing still until the target approaches or a skill reaches it. With no
 * target or no ready skill, it idles.
 */
using System.Collections;

public class ActorNormalAI2 : AIBase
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
                        // Yields once, then holds the loop while the cast is being created or is
                        // still active.
                        yield return null;
                        while (actor.hasCreateMagic || actor.magicBase != null)
                        {
                            yield return null;
                        }
                    }
                    else
                    {
                        MoveAway();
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
