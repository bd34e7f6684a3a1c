/*
 * Shared enemy AI behaviour for Unity. Awake caches the Actor and Movement components and flags
 * the actor as AI. Start records the spawn point and, one second later, starts the StartAI
 * coroutine that each subclass overrides with its own decision loop. A typical loop calls
 * FindTarget, then FindSkill or SelectSkill to fill actor.currSkillData, then Attack or a movement
 * helper. Those helpers read actor.targetObject and actor.currSkillData, so the loop must set both
 * first. Each helper is throttled by a Time.time stamp, which lets the loop call it every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class AIBase : MonoBehaviour
{
    /// <summary>
    /// Actor on the same GameObject, cached in Awake; targeting, skill cooldowns and visibility are
    /// all read and written through it.
    /// </summary>
    protected Actor actor;
    protected Movement movement;
    /// <summary>
    /// Spawn position captured in Start; Patro wanders around it when the actor has no master.
    /// </summary>
    protected Vector3 originPos;
    protected Vector3 targetPos;
    /// <summary>
    /// MoveAway flees only when the target is closer than this distance.
    /// </summary>
    protected float awayDistance = 1f;
    /// <summary>
    /// Multiplier on the configured AttackInterval in Attack; 1 keeps the configured delay.
    /// </summary>
    protected float attackInterval = 1f;
    /// <summary>
    /// Seconds MoveAway waits before choosing another escape point.
    /// </summary>
    protected float moveAwayIntevalTime = 1;

    /// <summary>
    /// Time.time stamps. A helper acts only once Time.time passes its stamp, then pushes the stamp
    /// forward. moveTime is shared by MoveTo, MoveScare, MoveAway, MoveAround and MoveTeleport, so
    /// a call to any one of them delays the others.
    /// </summary>
    protected float moveTime;
    protected float riseTime;
    protected float avoidTime;
    protected float patroTime;
    protected float followTime;

    protected bool canMove = false;
    protected bool isAttack = false;
    /// <summary>
    /// When true, FindTarget keeps a current target that is in a different room.
    /// </summary>
    protected bool ignoreRoom = false;

    /// <summary>
    /// Seeded generator from MathUtil.GetRand, passed to the MapManager and MathUtil random picks.
    /// </summary>
    private System.Random random;

    /// <summary>
    /// Overrides must call base.Awake before touching actor or movement, since both are assigned
    /// here.
    /// </summary>
    protected virtual void Awake()
    {
        random = MathUtil.GetRand();
        actor = GetComponent<Actor>();
        actor.isAI = true;
        movement = GetComponent<Movement>();
    }

    protected void Start()
    {
        originPos = transform.position;
        // Invoke looks the method up by its string name, so renaming DelayAI would silently stop
        // the AI from starting.
        Invoke("DelayAI", 1f);
    }

    private void DelayAI()
    {
        StartCoroutine(StartAI());
    }

    /// <summary>
    /// The default loop ends at once, so a bare AIBase never acts.
    /// </summary>
    protected virtual IEnumerator StartAI()
    {
        yield return null;
    }

    /// <summary>
    /// True when the actor is locked, or on a multiplayer client that is not hosting. AI loops spin
    /// while this holds, so only the host or a single-player game runs decisions.
    /// </summary>
    protected bool IsLock()
    {
        return actor.isLock || (NetProxy.isMultPlayer && !NetProxy.isHosting);
    }

    /// <summary>
    /// Inclusive range test on the HP fraction: currHp 30 with maxHp 100 gives 0.3, which is inside
    /// 0.25..0.5. The float casts force a fractional division.
    /// </summary>
    protected bool CurrHp(float minHpPercent, float maxHpPercent)
    {
        float hpPercent = (float)actor.actorData.currHp / (float)actor.actorData.maxHp;
        return hpPercent >= minHpPercent && hpPercent <= maxHpPercent ? true : false;
    }

    protected void SetImmune(bool isImmune)
    {
        // Writes only when the value actually changes.
        if ((isImmune && !actor.isImmune) || (!isImmune && actor.isImmune))
        {
            actor.isImmune = isImmune;
        }
    }

    /// <summary>
    /// Changes the rise state and plays the animation only when the requested state differs, and at
    /// most once per second. A change requested within a second of the last one is ignored until
    /// the next call after the delay.
    /// </summary>
    protected void Motion(bool rise, string animationName)
    {
        if (Time.time > riseTime)
        {
            if ((rise && !actor.isRise) || (!rise && actor.isRise))
            {
                actor.isRise = rise;
                riseTime = Time.time + 1f;
                actor.animationManager.Play(animationName);
            }
        }
    }

    /// <summary>
    /// actor.attackInterval holds the time of the next allowed attack, not a duration. If the
    /// global or the per-skill cooldown blocks, this returns false and leaves currSkillData
    /// unchanged. An index outside skills throws.
    /// </summary>
    protected bool SelectSkill(int index)
    {
        if (Time.time < actor.attackInterval)
        {
            return false;
        }

        SkillData skillData = actor.actorData.skills[index];
        if (skillData.cdTime < Time.time)
        {
            actor.currSkillData = skillData;
            return true;
        }
        return false;
    }

    /// <summary>
    /// During the global cooldown this returns false without clearing currSkillData. Otherwise it
    /// gathers every skill past its cdTime, skipping player-only combo skills, and picks one of
    /// them with the seeded generator.
    /// </summary>
    protected bool FindSkill()
    {
        if (Time.time < actor.attackInterval)
        {
            return false;
        }
        // Cleared before the search so an empty candidate list makes the method return false.
        actor.currSkillData = null;

        List<SkillData> skills = new List<SkillData>();
        for (int i = actor.actorData.skills.Count - 1; i >= 0; i--)
        {
            if (actor.actorData.skills[i].skillVo.ComboType == (uint)ComboType.ComboOnlyPlayer)
            {
                continue;
            }
            if (Time.time > actor.actorData.skills[i].cdTime)
            {
                skills.Add(actor.actorData.skills[i]);
            }
        }
        if (skills.Count > 0)
        {
            actor.currSkillData = skills[MathUtil.Range(0, skills.Count, random)];
        }

        return actor.currSkillData != null;
    }

    /// <summary>
    /// Works in three stages. It first revalidates the current target, then picks the nearest valid
    /// enemy within FindRange tiles, and finally falls back to whoever hit the actor in the last 3
    /// seconds. A blind actor returns false and keeps its stored target.
    /// </summary>
    protected bool FindTarget()
    {
        if (actor.isBlind)
        {
            return false;
        }

        if (actor.targetObject != null)
        {
            // The target is dropped if it is reviving, hiding, dead, immune, friendly, or in
            // another room (unless ignoreRoom is set).
            if (actor.targetObject.isPlayerReviving || actor.targetObject.isHiding || actor.targetObject.isDead || actor.targetObject.isImmune || ((!ignoreRoom && actor.mapRoom != actor.targetObject.mapRoom) || CommonUtil.IsFriend(actor.targetObject, actor)))
            {
                actor.targetObject = null;
            }
            else
            {
                float distance = Vector2.Distance(this.transform.position, actor.targetObject.transform.position);
                // A summoned actor uses the smaller of its own distance and its master's distance.
                // For example, with the pet 10 from the target, the master 4 away and a range of
                // 5, the target is kept.
                distance = actor.master == null ? distance : Mathf.Min(distance, Vector2.Distance(actor.master.transform.position, actor.targetObject.transform.position));
                if (distance > actor.actorData.cfgVo.FindRange * MapManager.textSize)
                {
                    actor.targetObject = null;
                }
            }
        }

        if (actor.targetObject == null)
        {
            List<Actor> actors = CommonUtil.GetEnemys(actor);
            float minDistance = float.MaxValue;
            float findDistance = actor.actorData.cfgVo.FindRange * MapManager.textSize;
            for (int i = 0, max = actors.Count; i < max; i++)
            {
                if (actors[i].isDead || actors[i].isImmune || actors[i].isHiding || actors[i].isPlayerReviving)
                {
                    continue;
                }
                float distance = Vector2.Distance(transform.position, actors[i].transform.position);
                distance = actor.master == null ? distance : Mathf.Min(distance, Vector2.Distance(actor.master.transform.position, actors[i].transform.position));
                if (distance > findDistance)
                {
                    continue;
                }
                // Strict comparison keeps the first of several equally near enemies.
                if (minDistance > distance)
                {
                    minDistance = distance;
                    actor.targetObject = actors[i];
                }
            }
        }

        if (actor.targetObject == null)
        {
            // Magic is cleared before the retaliation fallback, even if that fallback then picks a
            // target.
            actor.ClearMagic();
            if (Time.time - actor.beHitTime < 3f)
            {
                // The retaliation target is checked only for death; range, room and immunity are
                // not tested here.
                if (actor.beHitObject != null && !actor.beHitObject.isDead)
                {
                    actor.targetObject = actor.beHitObject;
                }
            }
        }

        return actor.targetObject != null;
    }

    /// <summary>
    /// Requires targetObject and currSkillData. A distance exactly equal to the range counts as out
    /// of range and moves.
    /// </summary>
    protected void MoveToTarget()
    {
        float distance = CommonUtil.Distance(actor, actor.targetObject);
        float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
        if (distance < shotRangge)
        {
            Attack();
        }
        else
        {
            MoveTo();
        }
    }

    /// <summary>
    /// Kiting variant: inside range it steps back with MoveAvoid and attacks in the same call.
    /// </summary>
    protected void MoveAwayTarget()
    {
        float distance = CommonUtil.Distance(actor, actor.targetObject);
        float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
        if (distance < shotRangge)
        {
            MoveAvoid(distance, shotRangge);
            Attack();
        }
        else
        {
            MoveTo();
        }
    }

    /// <summary>
    /// Runs to a random grid near its own position every 1 to 1.1 seconds. The loops use it while
    /// the actor burns. maxRange is passed before minRange.
    /// </summary>
    protected void MoveScare(int minRange, int maxRange)
    {
        if (Time.time > moveTime)
        {
            moveTime = Time.time + MathUtil.Range(1f, 1.1f, random);
            Vector2 pos = MapManager.GetPos(MapManager.FindGridByRange(transform.position, maxRange, minRange, random));
            movement.MoveTo(pos);
        }
    }

    /// <summary>
    /// Stops, faces the target, and sets both the global cooldown and the skill's own cooldown
    /// before sending the cast. Example: at time 10, with a configured AttackInterval of 2 and a
    /// multiplier of 1, the next attack is allowed at 12. The skill key is sent as Id_Level.
    /// </summary>
    protected void Attack()
    {
        movement.Stop();
        Vector2 dir = actor.targetObject.transform.position - transform.position;
        actor.UpdateDirect(dir);
        actor.attackInterval = Time.time + actor.actorData.cfgVo.AttackInterval * attackInterval;
        actor.currSkillData.cdTime = Time.time + actor.currSkillData.skillVo.CD;
        NetSend.AIUseMagic(actor.uid, actor.currSkillData.skillVo.Id + "_" + actor.currSkillData.skillVo.Level, actor.targetObject != null ? actor.targetObject.uid : 0, dir, transform.position, false);
    }

    /// <summary>
    /// Repaths at most every 0.5 seconds, and only when the target's grid is in mapPathData.
    /// Otherwise moveTime is not advanced and the check repeats next frame.
    /// </summary>
    protected void MoveTo()
    {
        if (Time.time > moveTime)
        {
            Vector2 target = MapManager.GetGrid(actor.targetObject.transform.position);
            if (MapManager.mapPathData.ContainsKey(target))
            {
                moveTime = Time.time + 0.5f;
                if (actor.isFly)
                {
                    // A flying actor heads for path node 1 when the path has more than one node,
                    // else node 0. A walking actor hands the target position straight to Movement.
                    List<Vector3> findPath = MapManager.FindPath(MapManager.GetGrid(transform.position), target, actor.isFly);
                    if (findPath != null && findPath.Count > 0)
                    {
                        movement.FlyTo(findPath.Count > 1 ? findPath[1] : findPath[0]);
                    }
                }
                else
                {
                    movement.MoveTo(actor.targetObject.transform.position);
                }
            }
        }
    }

    /// <summary>
    /// Backs off at most once a second; avoidTime is separate from moveTime. When called from
    /// MoveAwayTarget, shotRangge equals the skill range R, so castInterval is 0.9R and interval is
    /// max(0.9R, 0.7R) = 0.9R. With R = 10 it flees when closer than 9, looking for a spot about 9
    /// away with slack 1.
    /// </summary>
    protected void MoveAvoid(float distance, float shotRangge)
    {
        if (Time.time > avoidTime)
        {
            avoidTime = Time.time + 1f;
            float castInterval = Mathf.Min(actor.currSkillData.skillVo.Distance * MapManager.textSize, shotRangge * 0.9f);
            if (distance < castInterval)
            {
                float interval = Mathf.Max(castInterval, shotRangge * 0.7f);
                Vector2 pos = MapManager.FindEscapePos(transform.position, actor.targetObject.transform.position, interval, shotRangge - interval, random);
                // If FindEscapePos returns the current position, the code falls back to a spot
                // between interval and shotRangge from the target.
                if (pos == (Vector2)transform.position)
                {
                    pos = MapManager.FindPosByRange(actor.targetObject.transform.position, shotRangge, interval, random);
                }

                if (MapManager.mapPathData.ContainsKey(MapManager.GetGrid(pos)))
                {
                    movement.MoveTo(pos);
                }
            }
        }
    }

    /// <summary>
    /// The distance is only checked once moveTime has passed. The timer advances only when the
    /// target is closer than awayDistance, so a distant target causes no movement at all.
    /// </summary>
    protected void MoveAway()
    {
        if (Time.time > moveTime)
        {
            float distance = CommonUtil.Distance(actor, actor.targetObject);
            if (distance < awayDistance)
            {
                moveTime = Time.time + moveAwayIntevalTime;
                // Looks for an escape point awayDistance away with 0.5 slack, or falls back to a
                // spot between awayDistance and awayDistance + 0.5 from the target.
                Vector2 pos = MapManager.FindEscapePos(transform.position, actor.targetObject.transform.position, awayDistance, 0.5f, random);
                if (pos == (Vector2)transform.position)
                {
                    pos = MapManager.FindPosByRange(actor.targetObject.transform.position, awayDistance + 0.5f, awayDistance, random);
                }
                if (MapManager.mapPathData.ContainsKey(MapManager.GetGrid(pos)))
                {
                    movement.MoveTo(pos);
                }
            }
        }
    }

    /// <summary>
    /// Circles the target by hopping to a random grid from FindGridByRange(target, 3, 1). The timer
    /// advances only when that grid is in mapPathData, so a miss retries next frame.
    /// </summary>
    protected void MoveAround()
    {
        if (Time.time > moveTime)
        {
            Vector2 dir = MapManager.FindGridByRange(actor.targetObject.transform.position, 3, 1, random);
            if (MapManager.mapPathData.ContainsKey(dir))
            {
                moveTime = Time.time + 1f;
                movement.MoveTo(MapManager.GetPos(dir));
            }
        }
    }

    /// <summary>
    /// Returns true at most once a second, with the position to teleport to; false when a path
    /// exists but is not longer than ParameterValue - 1 nodes. ParameterValue must parse as an
    /// integer.
    /// </summary>
    protected bool MoveTeleport(out Vector3 pos)
    {
        // The once-a-second timer is consumed even when the method returns false. With
        // ParameterValue 4, a 6-node path teleports to findPath[3], while a 3-node path returns
        // false.
        pos = Vector3.zero;
        if (Time.time > moveTime)
        {
            moveTime = Time.time + 1f;

            Vector3 telePos = Vector3.zero;
            if (actor.targetObject != null)
            {
                if (actor.mapRoom == actor.targetObject.mapRoom)
                {
                    List<Vector3> findPath = MapManager.FindPath(MapManager.GetGrid(transform.position), MapManager.GetGrid(actor.targetObject.transform.position), false);
                    if (findPath == null)
                    {
                        // No path inside the room: teleport to a random grid near the target
                        // instead.
                        Vector2 roomPos = MapManager.FindGridByRange(actor.targetObject.transform.position, 2, 1, random);
                        telePos = MapManager.GetPos(roomPos);
                    }
                    else if (findPath.Count > int.Parse(actor.actorData.cfgVo.ParameterValue) - 1)
                    {
                        telePos = findPath[int.Parse(actor.actorData.cfgVo.ParameterValue) - 1];
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Joins the target's room first, then shows itself only if that room's isEnter
                    // is set.
                    actor.EnterRoom(actor.targetObject.mapRoom);
                    if (actor.targetObject.mapRoom.isEnter)
                    {
                        actor.SetVisible(true);
                    }
                    else
                    {
                        actor.SetVisible(false);
                    }
                    Vector2 roomPos = MapManager.FindGridByRange(actor.targetObject.transform.position, 2, 1, random);
                    telePos = MapManager.GetPos(roomPos);
                }
            }
            else
            {
                // With no target, PatrolRange is used unscaled here, unlike Patro, which
                // multiplies it by textSize.
                Vector2 roomPos = MapManager.FindPosByRange(transform.position, actor.actorData.cfgVo.PatrolRange, 1f, random);
                telePos = roomPos;
            }

            pos = telePos;
            return true;
        }

        return false;
    }

    /// <summary>
    /// A summoned actor with a live master reference follows it; any other actor patrols.
    /// </summary>
    protected virtual void Idle()
    {
        if (actor.isCallAcotr && actor.master != null)
        {
            FollowMaster();
        }
        else
        {
            Patro();
        }
    }

    private void FollowMaster()
    {
        // Only when farther than PatrolRange tiles from the master does it re-aim, once a second,
        // at a spot within 3 tiles of master.currPos. A Vector3.zero result is treated as no spot
        // found and skipped. Closer than that, it patrols around the master.
        if (CommonUtil.Distance(actor, actor.master) > actor.actorData.cfgVo.PatrolRange * MapManager.textSize)
        {
            if (Time.time > followTime)
            {
                followTime = Time.time + 1f;
                targetPos = MapManager.FindPosByRange(actor.master.currPos, 3 * MapManager.textSize, 0f, random);
                if (targetPos != Vector3.zero)
                {
                    movement.MoveTo(targetPos);
                }
            }
        }
        else
        {
            Patro();
        }
    }

    protected virtual void Patro()
    {
        if (Time.time > patroTime)
        {
            // The interval comes from UnityEngine.Random, not the seeded generator, so it is not
            // reproducible from the seed.
            patroTime = Time.time + UnityEngine.Random.Range(2f, 5f);
            // Picks a spot around the master, or around originPos when there is no master, passing
            // PatrolRange tiles and one tile as the range arguments.
            Vector2 pos = MapManager.FindPosByRange(actor.master == null ? originPos : actor.master.transform.position, actor.actorData.cfgVo.PatrolRange * MapManager.textSize, MapManager.textSize, random);
            movement.MoveTo(pos);
        }
    }
}
