/*
 * Holds one actor's runtime combat state, built from config tables. A constructor picks the actor
 * config row. Reset rebuilds the sorted skill list and refills HP. UpdateData recomputes energy
 * slots, regeneration, move speed and the HP bonus from the equipped accessory ids, and callers
 * that replace the accessory list rely on it to fold those effects in. Each instance takes the
 * next value of a shared static counter as its uniqueId.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ActorData
{
    /// <summary>
    /// Shared counter that is incremented before it is read, so the first ActorData created gets
    /// uniqueId 2.
    /// </summary>
    private static uint suniqueId = 1;
    public uint uniqueId;
    public Actor actor;
    public uint cfgId;
    public uint currHp;
    public uint maxHp;
    public uint currShield;
    public uint currSpValue;
    public uint maxSpValue;
    public uint reSpValue;
    public uint arenaScore;
    public int index;
    public ActorVo cfgVo;
    public float moveSpeed = 1;
    public List<uint> spEnergy = new List<uint>();
    public List<uint> buffList = new List<uint>();
    public List<uint> elements = new List<uint>();
    public List<uint> accessory = new List<uint>();
    public List<SkillData> skills = new List<SkillData>();
    public List<DecorationVo> accessorys = new List<DecorationVo>();
    public Dictionary<string, uint> buffFigures = new Dictionary<string, uint>();
    private uint tempMaxAddHp;

    public ActorData(uint id)
    {
        suniqueId++;
        uniqueId = suniqueId;
        this.cfgId = id;
        // Ids above 100 go through CommonUtil.GetActor; smaller ids read the level-1 row keyed
        // "id_1", e.g. id 3 uses "3_1".
        if (id > 100)
        {
            cfgVo = CommonUtil.GetActor(id);
        }
        else
        {
            cfgVo = ActorCFG.items[id + "_" + 1];
        }
        Reset();
    }

    public ActorData(uint id, uint level)
    {
        suniqueId++;
        uniqueId = suniqueId;
        this.cfgId = id;
        // The row key is "id_level", e.g. id 3 at level 4 reads "3_4".
        cfgVo = ActorCFG.items[id + "_" + level];
        Reset();
    }

    public void Reset()
    {
        skills.Clear();
        buffFigures.Clear();
        // Skills is a comma-separated id list; empty pieces, such as one left by a trailing comma,
        // are skipped.
        string[] skillIds = cfgVo.Skills.Split(',');
        for (int i = 0; i < skillIds.Length; i++)
        {
            if (skillIds[i] == string.Empty) continue;
            skills.Add(new SkillData(SkillLevelCFG.items[skillIds[i]]));
        }
        skills.Sort(SortSkill);
        // UpdateData runs before HP is refilled so tempMaxAddHp already holds the accessory HP
        // bonus, e.g. MaxHp 100 with a +20 accessory sets currHp and maxHp to 120.
        UpdateData();
        currHp = cfgVo.MaxHp + tempMaxAddHp;
        maxHp = cfgVo.MaxHp + tempMaxAddHp;
    }

    public void UpdateEquip(ActorEquip actorEquip)
    {
        // Rebuilds accessory from the equip slots, skipping slots whose ItemId is 0, then
        // recomputes derived stats; currHp is left unchanged.
        accessory.Clear();
        for (int i = 0; i < actorEquip.EquipSlot.Count; i++)
        {
            if (actorEquip.EquipSlot[i].ItemId != 0)
            {
                accessory.Add(actorEquip.EquipSlot[i].ItemId);
            }
        }
        UpdateData();
    }

    public void UpdateData()
    {
        // Every derived value is reset first, so repeated calls don't stack bonuses.
        moveSpeed = 1;
        reSpValue = 0;
        maxSpValue = 0;
        tempMaxAddHp = 0;
        spEnergy.Clear();
        accessorys.Clear();
        // Only type 1 configs get energy slots and accessory effects; other types end with zero
        // energy and maxHp equal to the config MaxHp.
        if (cfgVo.Type == 1)
        {
            PlayerVo playerVo = PlayerCFG.items[cfgVo.Id + "_" + cfgVo.Level];
            // maxSpValue is the sum of the per-slot capacities parsed from the player row, e.g.
            // "30,40" gives spEnergy [30,40] and maxSpValue 70.
            playerVo.SpEnergy.Split(',').Foreach((sp) => {
                spEnergy.Add(uint.Parse(sp));
            });
            spEnergy.ForEach((sp)=>{
                maxSpValue += sp;
            });
            reSpValue += playerVo.GetEnergyPreSec;
            for (int i = 0; i < accessory.Count; i++)
            {
                DecorationVo decoration = DecorationCFG.items[accessory[i].ToString()];
                //3.改变最大生命值
                if (decoration.Type == 3)
                {
                    tempMaxAddHp += uint.Parse(decoration.Parameter1);
                }
                //9/25.增加回复速度
                else if (decoration.Type == 9 || decoration.Type == 25)
                {
                    reSpValue += uint.Parse(decoration.Parameter1);
                }
                //10.增加能量槽个数
                else if(decoration.Type == 10)
                {
                    // Each extra slot copies the first slot's capacity: with [30,40] and
                    // Parameter1 "2" the list becomes [30,40,30,30] and maxSpValue 130.
                    int count = int.Parse(decoration.Parameter1);
                    for (int j  = 0; j < count; j++)
					{
						spEnergy.Add(spEnergy[0]);
						maxSpValue += spEnergy[0];
					}
                }
                //20.增加移动速度     
                else if (decoration.Type == 20)
                {
                    moveSpeed += float.Parse(decoration.Parameter1);
                }
                // Every accessory is kept in accessorys, including types that have no effect here.
                accessorys.Add(decoration);
            }
            // Energy is refilled to the new maximum on every recompute.
            currSpValue = maxSpValue;
        }
        maxHp = cfgVo.MaxHp + tempMaxAddHp;
    }

    /// <summary>
    /// Orders skills by ascending ComboType. List.Sort is not stable, so skills that share a
    /// ComboType may come out in any order.
    /// </summary>
    private int SortSkill(SkillData a, SkillData b)
    {
        if (a.skillVo.ComboType == b.skillVo.ComboType) return 0;
        return a.skillVo.ComboType > b.skillVo.ComboType ? 1 : -1;
    }
}
