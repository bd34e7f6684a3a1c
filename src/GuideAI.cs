/*
 * A guide NPC that only idles, following its master or patrolling, whenever it is not locked.
 */
using System.Collections;

public class GuideAI : AIBase
{
    protected override IEnumerator StartAI()
    {
        while (!actor.isDestroy)
        {
            while (IsLock())
            {
                yield return null;
            }

            Idle();
            yield return null;
        }
    }
}
