/*
 * Each frame it walks toward its target and fires any ready skill at once, whatever the distance.
 * It does not wait for casts to finish, and it idles with no target.
 */
using System.Collections;

public class LavaBallAI : AIBase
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
                MoveTo();
                if (FindSkill())
                {
                    // Attack also stops movement, so the MoveTo above is cut short whenever a
                    // skill fires.
                    Attack();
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
