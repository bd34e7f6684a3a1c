/*
 * A ranged goblin. While burning, it flees to random nearby grids. Otherwise it shoots in range
 * and chases out of range; while skills cool down, it backs off with MoveAway, which reacts only
 * if the target is closer than awayDistance. With no target it idles.
 */
using System.Collections;

public class GoblinArchersAI : AIBase
{
    protected override IEnumerator StartAI()
    {
        while (!actor.isDestroy)
        {
            while (IsLock())
            {
                yield return null;
            }

            if (actor.HasBuffType(BuffType.Fire))
            {
                MoveScare(1, 3);
            }
            else if (FindTarget())
            {
                if (FindSkill())
                {
                    float distance = CommonUtil.Distance(actor, actor.targetObject);
                    float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
                    if (distance < shotRangge)
                    {
                        Attack();
                        // Holds the loop until the cast is fully finished.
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
            else
            {
                Idle();
            }
            yield return null;
        }
    }
}
