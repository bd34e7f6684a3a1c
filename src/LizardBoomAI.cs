/*
 * A bomb lizard. While it has a target, it keeps hopping to random grids near itself and fires any
 * ready skill regardless of distance. With no target, it wanders by its own Patro instead of Idle.
 */
using System.Collections;
using UnityEngine;

public class LizardBoomAI : AIBase
{
    /// <summary>
    /// A second generator, separate from the base class's private one and created right after
    /// base.Awake.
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
                // The hops do not approach the target; they scatter around the lizard's current
                // position.
                RandomMove();
                if (FindSkill())
                {
                    Attack();
                }
            }
            else
            {
                Patro();
            }

            yield return null;
        }
    }

    private void RandomMove()
    {
        if (Time.time > moveTime)
        {
            // Random grid from FindGridByRange(own position, 5, 3), used only if present in
            // mapPathData. Otherwise moveTime is left unchanged and the hop retries next frame.
            Vector2 dir = MapManager.FindGridByRange(transform.position, 5, 3, random);
            if (MapManager.mapPathData.ContainsKey(dir))
            {
                moveTime = Time.time + 1f;
                movement.MoveTo(MapManager.GetPos(dir));
            }
        }
    }

    /// <summary>
    /// Centres each wander on the current position rather than the spawn point or a master, so
    /// successive patrols can drift anywhere.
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
