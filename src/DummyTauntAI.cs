/*
 * A taunting dummy. Whenever it has a target and a ready skill, it casts regardless of distance
 * and waits for the cast to end. It never chases, and it idles only when it has no target.
 */
using System.Collections;

public class DummyTauntAI : AIBase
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
                    Attack();
                    yield return null;
                    while (actor.hasCreateMagic || actor.magicBase != null)
                    {
                        yield return null;
                    }
                }
            }
            else
            {
                Idle();
            }
            // A target with no ready skill leaves the dummy doing nothing this frame.
            yield return null;
        }
    }
}
