/*
 * A chase-and-strike loop. Each frame the host picks a target and a ready skill, then attacks if
 * the target is within the skill's range, or walks toward it otherwise. After an attack the loop
 * holds until the cast is over, meaning hasCreateMagic is false and magicBase is null. With no
 * target or no ready skill, it falls back to Idle.
 */
using System.Collections;

public class ActorNormalAI1 : AIBase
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
                        // Waits one frame before polling, then blocks the loop so no move or new
                        // skill interrupts the cast.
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
