/*
 * While burning, it runs to random nearby grids in place of any targeting. Otherwise it attacks in
 * range and chases out of range, circles the target while skills cool down, and idles with no
 * target.
 */
using System.Collections;

public class FlyingGoblinAI : AIBase
{
    protected override IEnumerator StartAI()
    {
        while (!actor.isDestroy)
        {
            while (IsLock())
            {
                yield return null;
            }

            // The fire check runs before FindTarget, so a burning goblin keeps its old target
            // without revalidating it.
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
