/*
 * A ranged lizard. It attacks in range and waits out the cast; out of range it uses MoveAway,
 * which moves only if the target is closer than awayDistance. With no ready skill or no target, it
 * uses its own Patro, so it never follows a master the way Idle would.
 */
using System.Collections;
using UnityEngine;

public class LizardNormalAI2 : AIBase
{
    /// <summary>
    /// Own generator, separate from the base class's private one.
    /// </summary>
    private System.Random random;

    protected override void Awake()
    {
        base.Awake();
        random = MathUtil.GetRand();
    }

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
                        // Yields once, then holds until the cast finishes.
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
                    Patro();
                }
            }
            else
            {
                Patro();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Wanders every 2 to 5 seconds to a spot around its current position, not its spawn point.
    /// Each patrol starts from wherever the last one ended, so the lizard can stray far from where
    /// it spawned.
    /// </summary>
    protected override void Patro()
    {
        if (Time.time > patroTime)
        {
            patroTime = Time.time + Random.Range(2f, 5f);
            Vector2 pos = MapManager.FindPosByRange(transform.position, actor.actorData.cfgVo.PatrolRange * MapManager.textSize, MapManager.textSize, random);
            movement.MoveTo(pos);
        }
    }
}
