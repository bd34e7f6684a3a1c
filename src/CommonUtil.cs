using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shared rules: who may hit whom and where, damage strings, monster levels, and the level flow's choices (the
/// exits offered, their opening conditions, the world of each level). Units are looked for in the room lists.
/// </summary>
public static class CommonUtil
{
    /// <summary>
    /// Every unit of the caster's room that it may damage.
    /// </summary>
    public static List<Actor> DamageList(Actor caster, SkillLevelVo skillVo)
    {
        return caster.mapRoom.allUnits.Where(o => CanDamage(caster, o, skillVo)).ToList();
    }

    /// <summary>
    /// The units of the caster's room it may damage whose centre is within range of pos.
    /// </summary>
    public static List<Actor> DamageList(Actor caster, SkillLevelVo skillVo, Vector3 pos, float range)
    {
        return caster.mapRoom.allUnits.Where(o => CanDamage(caster, o, skillVo) && Vector2.Distance(pos, o.transform.position) <= range).ToList();
    }

    /// <summary>
    /// The gap between the two bodies: the distance of the centres less both sizes.
    /// </summary>
    public static float Distance(Actor actor, Actor target)
    {
        return Vector2.Distance(actor.transform.position, target.transform.position) - actor.size - target.size;
    }

    /// <summary>
    /// The nearest unit within range of pos that the caster may damage, other than exclude.
    /// </summary>
    public static Actor FindEnemy(Actor caster, Vector3 pos, float range, Actor exclude = null)
    {
        Actor enemy = null;
        foreach (Actor actor in DamageList(caster, null, pos, range))
        {
            if (actor != exclude && (enemy == null || Vector2.Distance(pos, actor.transform.position) < Vector2.Distance(pos, enemy.transform.position)))
            {
                enemy = actor;
            }
        }
        return enemy;
    }

    public static List<Actor> FindEnemyList(Actor caster, Vector3 pos, float range)
    {
        return DamageList(caster, null, pos, range);
    }

    /// <summary>
    /// A living unit of another camp that is not immune; the target may be null (no unit was hit).
    /// </summary>
    public static bool CanDamage(Actor caster, Actor target, SkillLevelVo skillVo)
    {
        return target != null && target != caster && !target.isDead && !target.isImmune && !IsFriend(caster, target);
    }

    /// <summary>
    /// BaseDamage is a number; addPower adds to it by that fraction (a full charge of 1 doubles it).
    /// </summary>
    public static uint GetDamage(string baseDamage, float addPower = 0)
    {
        if (string.IsNullOrEmpty(baseDamage))
        {
            return 0;
        }
        return (uint)(float.Parse(baseDamage) * (1 + addPower));
    }

    public static bool IsFriend(Actor actor, Actor target)
    {
        return actor.campType == target.campType;
    }

    /// <summary>
    /// The units of the actor's room in another camp.
    /// </summary>
    public static List<Actor> GetEnemys(Actor actor)
    {
        return actor.mapRoom.allUnits.Where(o => !IsFriend(actor, o)).ToList();
    }

    /// <summary>
    /// The other living units of the actor's camp within range of it.
    /// </summary>
    public static List<Actor> FindFriends(Actor actor, float range)
    {
        return actor.mapRoom.allUnits.Where(o => o != actor && !o.isDead && IsFriend(actor, o) && Vector2.Distance(actor.transform.position, o.transform.position) <= range).ToList();
    }

    /// <summary>
    /// The actor's row at the level its kills have reached.
    /// </summary>
    public static ActorVo GetActor(uint id)
    {
        return ActorCFG.items[id + "_" + GetActorLevel(id)];
    }

    /// <summary>
    /// A monster levels up as the account's total kills of it reach the next level's LevelUp.
    /// </summary>
    public static uint GetActorLevel(uint cfgId)
    {
        uint level = 1;
        uint kills = DataManager.GetMonsterDieCount(cfgId);
        ActorVo next;
        while (ActorCFG.items.TryGetValue(cfgId + "_" + (level + 1), out next) && kills >= next.LevelUp)
        {
            level++;
        }
        return level;
    }

    /// <summary>
    /// The screen point of a world position, where the tips over the map are placed.
    /// </summary>
    public static Vector3 WorldToScreenPoint(Vector3 pos)
    {
        return Singleton<CameraManager>.Instance.mainCamera.WorldToScreenPoint(pos);
    }

    /// <summary>
    /// Two different elements of the six, for a hero in the lobby.
    /// </summary>
    public static List<uint> RandElement()
    {
        List<uint> elements = new List<uint> { 1, 2, 3, 4, 5, 6 };
        while (elements.Count > 2)
        {
            elements.RemoveAt(Random.Range(0, elements.Count));
        }
        return elements;
    }

    /// <summary>
    /// The exits of a level, given the types played in this world so far: Battle, and one type not played yet
    /// (Elite, Puzzle or Bonus) while any is left.
    /// </summary>
    public static List<LevelType> GetLeveType(List<uint> levelTypes)
    {
        List<LevelType> levels = new List<LevelType> { LevelType.Battle };
        List<LevelType> others = new List<LevelType> { LevelType.Elite, LevelType.Puzzle, LevelType.Bonus }.Where(o => !levelTypes.Contains((uint)o)).ToList();
        if (others.Count > 0)
        {
            levels.Add(others[MathUtil.Range(0, others.Count, MathRandomEnum.Map)]);
        }
        return levels;
    }

    /// <summary>
    /// The main exit's condition: a random row of the types NextDoor handles (1, kill every monster; 7, enter every
    /// room).
    /// </summary>
    public static DoorConditionVo GetNextDoorMainData()
    {
        List<DoorConditionVo> rows = DoorConditionCFG.items.Where(o => o.Type == 1 || o.Type == 7).ToList();
        return rows[MathUtil.Range(0, rows.Count, MathRandomEnum.Map)];
    }

    /// <summary>
    /// Another exit's condition: as the main one's, of the same difficulty when sameDifficulty is set.
    /// </summary>
    public static DoorConditionVo GetNextDoorOtherData(uint difficulty, bool sameDifficulty)
    {
        List<DoorConditionVo> rows = DoorConditionCFG.items.Where(o => (o.Type == 1 || o.Type == 7) && (!sameDifficulty || o.Difficulty == difficulty)).ToList();
        return rows[MathUtil.Range(0, rows.Count, MathRandomEnum.Map)];
    }

    public static MapRoom GetRoom(List<MapRoom> rooms, RoomType type)
    {
        return rooms.Find(o => o.type == type);
    }

    /// <summary>
    /// The world of each level of a run, in order (MapManager reads Worlds[level - 1]; one Level row per world): the
    /// worlds of the given world levels by Priority, those of equal Priority shuffled on the map stream (so every client
    /// of a room draws the same). The last, the hidden world, comes only once the other worlds' keys are used, as
    /// MapManager's gate to the last level asks.
    /// </summary>
    public static IEnumerable<uint> GetRandWorlds(List<WorldLevel> worldLevels, List<uint> usedWorldKeys)
    {
        List<uint> worlds = WorldCFG.items.Values.Where(o => worldLevels.Any(w => w.Id == o.Id)).OrderBy(o => o.Priority).ThenBy(o => MathUtil.Range(0, 10000, MathRandomEnum.Map)).Select(o => o.Id).ToList();
        return worlds.Take(usedWorldKeys.Count >= WorldCFG.items.Count - 1 ? worlds.Count : worlds.Count - 1).ToList();
    }
}
