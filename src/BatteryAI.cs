/*
 * A stationary turret. While a target exists it drops immunity and rises; it attacks when in
 * range, and otherwise calls MoveTo. With no target it plays Hide and becomes immune. Motion
 * throttles animation changes to one per second.
 */
using System.Collections;

public class BatteryAI : AIBase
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
                SetImmune(false);
                // Rise plays only when switching from hidden; while the battery is already risen,
                // the Idle call below does nothing.
                Motion(true, "Rise");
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
                    Motion(true, "Idle");
                }
            }
            else
            {
                // Hides first and then sets immunity, so the hide animation starts before damage
                // is blocked.
                Motion(false, "Hide");
                SetImmune(true);
            }
            yield return null;
        }
    }
}
