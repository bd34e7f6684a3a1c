/*
 * Places an item picked by skillVo.SkillSubType, cast to ItemPlaceType. Most types add their
 * component to a new object centred on the caster's grid cell. ThornSeed instead scatters
 * SkillValue1 seed objects at random points within ShotRange. DummyTaunt asks MapManager to create
 * an actor. The magic object destroys itself at the end of every path.
 */
using UnityEngine;

/// <summary>
/// 魔法 - 玩家放置
/// </summary>
public class Skill_ItemPlace : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();

        ItemPlaceType type = (ItemPlaceType)(int)skillVo.SkillSubType;

        GameObject go = new GameObject();
        // GetGrid followed by GetPos snaps the caster's position to the centre of its cell.
        go.transform.position = MapManager.GetPos(MapManager.GetGrid(caster.transform.position));
        if (type == ItemPlaceType.ThornSeed)
        {
            // ThornSeed does not use the cell-centred object, because each seed gets its own
            // object.
            GameObject.Destroy(go);
            for (int i = 0; i < skillVo.SkillValue1; i++)
            {
                GameObject sgo = new GameObject();
                // Each seed gets a separately drawn random point within ShotRange of the caster.
                Vector3 spos = MapManager.FindPosByRange(caster.transform.position, skillVo.ShotRange * MapManager.textSize, 0, MathUtil.GetRand(MathRandomEnum.Magic));
                sgo.transform.position = spos;
                ThornsSeeds magicBase = sgo.AddComponent<ThornsSeeds>();
                magicBase.SetData(caster, skillVo, Vector2.zero, magicRes, 0);
            }
        }
        else if (type == ItemPlaceType.HuntingTrap)
        {
            HuntingTrap magicBase = go.AddComponent<HuntingTrap>();
            magicBase.SetData(caster, skillVo, Vector2.zero, magicRes, 0);
        }
        else if (type == ItemPlaceType.WaterMachine)
        {
            WaterMachine magicBase = go.AddComponent<WaterMachine>();
            magicBase.SetData(caster, skillVo, Vector2.zero, magicRes, 0);
        }
        else if (type == ItemPlaceType.PureMachine)
        {
            PureMachine magicBase = go.AddComponent<PureMachine>();
            magicBase.SetData(caster, skillVo, Vector2.zero, magicRes, 0);
        }
        else if (type == ItemPlaceType.SpiderTrap)
        {
            SpiderTrap magicBase = go.AddComponent<SpiderTrap>();
            magicBase.SetData(caster, skillVo, Vector2.zero, magicRes, 0);
        }
        else if (type == ItemPlaceType.DummyTaunt)
        {
            // DummyTaunt creates an actor instead of a component, so the cell object is discarded
            // here as well.
            GameObject.Destroy(go);
            Vector2 pos = MapManager.GetPos(MapManager.GetGrid(caster.transform.position));
            // SkillValue1 is the id passed to CreateActor here, where ThornSeed uses it as a
            // count. The caster's camp, room, owner and uid and skillVo.Duration are passed along
            // with it.
            Singleton<MapManager>.Instance.CreateActor((uint)skillVo.SkillValue1, pos, caster.campType, caster.mapRoom.roomId, caster.ownerId, caster.uid, skillVo.Duration, true);
        }

        // The placed objects keep their own copy of the skill data through SetData, so this object
        // is no longer needed.
        GameObject.Destroy(this.gameObject);
    }
}
