/*
 * Static helpers that read and change player data held in NetProxy.shortInfo and
 * NetProxy.gameInfo. They cover currency totals, item drop rules, world keys and levels, equipment
 * slots of the current role, element levels and monster kill counts. Currency setters dispatch
 * UpdateMoney so listeners refresh; the other setters change the lists without raising any event.
 * Kill counts are gathered in shortInfo, and SynKillMonster merges a given list into the totals in
 * gameInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class DataManager
{
    /// <summary>
    /// 芬城
    /// </summary>
    /// <param name="num"></param>
    public static void AddFenCheng(uint num)
    {
        NetProxy.shortInfo.Fencheng += num;
        // Each currency change raises UpdateMoney with null data after the value is updated, so
        // money displays can re-read the totals.
        EventSystem.DispatchEvent(EventType.UpdateMoney, null);
    }
    public static void ReduceFenCheng(uint num)
    {
        NetProxy.shortInfo.Fencheng -= num;
        EventSystem.DispatchEvent(EventType.UpdateMoney, null);
    }

    public static void SetFenCheng(uint num)
    {
        NetProxy.shortInfo.Fencheng = num;
        EventSystem.DispatchEvent(EventType.UpdateMoney, null);
    }

    public static void AddGoldCoin(uint num)
    {
        NetProxy.shortInfo.GoldCoin += num;
        EventSystem.DispatchEvent(EventType.UpdateMoney, null);
    }

    public static void ReduceGoldCoin(uint num)
    {
        NetProxy.shortInfo.GoldCoin -= num;
        EventSystem.DispatchEvent(EventType.UpdateMoney, null);
    }

    public static void SetGoldCoin(uint num)
    {
        NetProxy.shortInfo.GoldCoin = num;
        EventSystem.DispatchEvent(EventType.UpdateMoney, null);
    }

    public static bool CanDrop(ItemVo itemVo)
    {
        // An item cannot be dropped while it is the held ItemId or one of the Accessorys. A
        // treasure (IsTreasure == 1) also cannot be dropped until it is in UnlockItems.
        if (NetProxy.shortInfo.ItemId == itemVo.Id) return false;
        if (NetProxy.shortInfo.Accessorys.Contains(itemVo.Id)) return false;
        if (itemVo.IsTreasure == 1 && !NetProxy.gameInfo.UnlockItems.Contains(itemVo.Id)) return false;
        return true;
    }

    public static uint Diamond
    {
        get
        {
            // Diamond is not stored; it is the sum of charged and reward diamonds. For example, 30
            // charged plus 5 reward reads as 35.
            return NetProxy.gameInfo.DiamondCharge + NetProxy.gameInfo.DiamondReward;
        }
    }

    #region 解锁关卡
    public static float guideStartTime = 0;
    public static List<uint> newUnlockItems = new List<uint>();      //打开的宝箱

    /// <summary>
    /// 搜索宝箱
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool HasSearchTreasure(uint id)
    {
        // True when any entry in UnlockingItems carries this item id.
        for (int j = 0; j < NetProxy.gameInfo.UnlockingItems.Count; j++)
        {
            if (NetProxy.gameInfo.UnlockingItems[j].ItemId == id)
                return true;
        }

        return false;
    }
    #endregion

    public static void ClearItem()
    {
        // Zeroes the held item and its count together so no count is left without an item.
        NetProxy.shortInfo.ItemId = 0;
        NetProxy.shortInfo.ItemNum = 0;
    }

    public static void SetElements(List<uint> value)
    {
        // Replaces the contents of the existing list rather than swapping the reference, so
        // anything else holding that list sees the new elements.
        NetProxy.shortInfo.Elements.Clear();
        NetProxy.shortInfo.Elements.AddRange(value);
    }

    public static void OpenKey(uint key)
    {
        // Only a key still held does anything. A second call with the same key finds it gone and
        // changes nothing.
        if (NetProxy.gameInfo.WorldKeys.Contains(key))
        {
            NetProxy.gameInfo.WorldKeys.Remove(key);
            // Keeps UsedWorldKeys free of duplicates.
            if (!NetProxy.gameInfo.UsedWorldKeys.Contains(key))
            {
                NetProxy.gameInfo.UsedWorldKeys.Add(key);
            }

            // ParamValue holds world_level pairs separated by '|'. For example, "2_3|4_1" sets
            // world 2 to level 3 and world 4 to level 1. Empty pieces are skipped, but a missing
            // config entry or a non-numeric part throws.
            string[] world = ItemCFG.items[key.ToString()].ParamValue.Split('|');
            for (int i = 0; i < world.Length; i++)
            {
                if (string.IsNullOrEmpty(world[i])) continue;
                string[] aa = world[i].Split('_');
                SetWorldLevel(uint.Parse(aa[0]), uint.Parse(aa[1]));
            }
        }
    }

    #region 世界等级

    /// <summary>
    /// 获取 世界 等级
    /// </summary>
    /// <param name="worldLevels"></param>
    /// <param name="world"></param>
    /// <returns></returns>
    public static uint GetWorldLevel(List<WorldLevel> worldLevels, uint world)
    {
        // Scanning from the end returns the last entry that matches the world. A world with no
        // entry reads as level 1.
        for (int e = worldLevels.Count - 1; e > -1; e--)
        {
            if (worldLevels[e].Id == world)
            {
                return worldLevels[e].Level;
            }
        }
        return 1;
    }
        /// <summary>
        /// 打开 世界等级
        /// </summary>
        /// <param name="world"></param>
        /// <param name="level"></param>
        public static void SetWorldLevel(uint world, uint level)
    {
        // Every entry for the world is overwritten. A world with no entry is not added, so the
        // call then has no effect.
        for (int e = NetProxy.gameInfo.WorldLevels.Count - 1; e > -1; e--)
        {
            if (NetProxy.gameInfo.WorldLevels[e].Id == world)
            {
                NetProxy.gameInfo.WorldLevels[e].Level = level;
            }
        }
    }
    #endregion
    #region 装备升级

    /// <summary>
    /// 有可装备的空槽位
    /// </summary>
    /// <returns></returns>
    public static bool CanEquipItem()
    {
        // Only the ActorEquip entry of the current RoleId is checked. The result is true when one
        // of its slots is Unlocked and empty, meaning ItemId 0.
        for (int i = 0; i < NetProxy.gameInfo.ActorEquip.Count; i++)
        {
            if (NetProxy.gameInfo.ActorEquip[i].RoleId == NetProxy.gameInfo.RoleId)
            {
                for (int j = 0; j < NetProxy.gameInfo.ActorEquip[i].EquipSlot.Count; j++)
                {
                    if (NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].LockType == LockType.Unlocked && NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].ItemId == 0)
                        return true;
                }
                // The search ends at the first entry for the current role, so any later entry for
                // the same role is never checked.
                return false;
            }
        }
        return false;
    }
        /// <summary>
        /// 根据槽位 拥有装备id
        /// </summary>
        /// <param name="slot"></param>
        /// <returns></returns>
        public static uint GetEquipItem(int slot)
    {
        for (int i = 0; i < NetProxy.gameInfo.ActorEquip.Count; i++)
        {
            if (NetProxy.gameInfo.ActorEquip[i].RoleId == NetProxy.gameInfo.RoleId)
            {
                for (int j = 0; j < NetProxy.gameInfo.ActorEquip[i].EquipSlot.Count; j++)
                {
                    // Returns the item id in the slot with this number. A result of 0 covers an
                    // empty slot, an unknown slot or no entry for the current role.
                    if (NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].Slot == slot)
                        return NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].ItemId;
                }
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// 判断 装备Id 是否存在
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool HasEquipItem(uint id)
    {
        for (int i = 0; i < NetProxy.gameInfo.ActorEquip.Count; i++)
        {
            if (NetProxy.gameInfo.ActorEquip[i].RoleId == NetProxy.gameInfo.RoleId)
            {
                for (int j = 0; j < NetProxy.gameInfo.ActorEquip[i].EquipSlot.Count; j++)
                {
                    if (NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].ItemId == id)
                        return true;
                }
                // The loop stops after the current role's entry; other roles' equipment never
                // counts.
                break;
            }
        }
        return false;
    }
        /// <summary>
        /// 获取 装备所在槽位
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int GetEquipSlot(uint id)
    {
        for (int i = 0; i < NetProxy.gameInfo.ActorEquip.Count; i++)
        {
            if (NetProxy.gameInfo.ActorEquip[i].RoleId == NetProxy.gameInfo.RoleId)
            {
                for (int j = 0; j < NetProxy.gameInfo.ActorEquip[i].EquipSlot.Count; j++)
                {
                    // Returns the number of the first slot holding this item, or -1 when the
                    // current role has none.
                    if (NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].ItemId == id)
                        return (int)NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].Slot;
                }
                break;
            }
        }
        return -1;
    }
        /// <summary>
        /// 判断 装备槽是否 拥有
        /// </summary>
        /// <param name="slot"></param>
        /// <returns></returns>
        public static bool HasUnlockEquipSlot(int slot)
    {
        for (int i = 0; i < NetProxy.gameInfo.ActorEquip.Count; i++)
        {
            if (NetProxy.gameInfo.ActorEquip[i].RoleId == NetProxy.gameInfo.RoleId)
            {
                for (int j = 0; j < NetProxy.gameInfo.ActorEquip[i].EquipSlot.Count; j++)
                {
                    // The first slot with this number decides by its lock state. A slot number not
                    // in the list counts as not unlocked.
                    if (NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].Slot == slot)
                    {
                        if (NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].LockType == LockType.Unlocked)
                            return true;
                        return false;
                    }
                }
                break;
            }
        }
        return false;
    }
    #endregion

    #region 配件升级

    /// <summary>
    /// 获取 元素等级
    /// </summary>
    /// <param name="element"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static uint GetElementLevel(uint element, uint type)
    {
        // Levels are keyed by the pair of element id and type. A pair with no entry reads as level
        // 0.
        for (int i = 0; i < NetProxy.shortInfo.ElementLevels.Count; i++)
        {
            if (NetProxy.shortInfo.ElementLevels[i].Id == element && NetProxy.shortInfo.ElementLevels[i].Type == type)
            {
                return NetProxy.shortInfo.ElementLevels[i].Level;
            }
        }
        return 0;
    }
        /// <summary>
        /// 设置 元素等级
        /// </summary>
        /// <param name="element"></param>
        /// <param name="type"></param>
        /// <param name="level"></param>
        public static void SetElementLevel(uint element, uint type, uint level)
    {
        for (int i = 0; i < NetProxy.shortInfo.ElementLevels.Count; i++)
        {
            if (NetProxy.shortInfo.ElementLevels[i].Id == element && NetProxy.shortInfo.ElementLevels[i].Type == type)
            {
                NetProxy.shortInfo.ElementLevels[i].Level = level;
                return;
            }
        }
        // No entry exists for this pair yet, so one is appended. As long as entries are only added
        // here, each pair keeps a single entry.
        ElementLevel ee = new ElementLevel();
        ee.Id = element;
        ee.Type = type;
        ee.Level = level;
        NetProxy.shortInfo.ElementLevels.Add(ee);
    }
    #endregion

    #region 怪物击杀
    public static void KillMonster(uint actorId)
    {
        bool hasKill = false;
        // Two lists are bumped by one per kill: MonsterKills and MonsterKillsLevel. A monster not
        // yet listed gets a new entry whose KillNum is incremented once.
        for (int i = NetProxy.shortInfo.MonsterKills.Count - 1; i > -1; i--)
        {
            if (NetProxy.shortInfo.MonsterKills[i].ActorId == actorId)
            {
                hasKill = true;
                NetProxy.shortInfo.MonsterKills[i].KillNum++;
                break;
            }
        }
        if (!hasKill)
        {
            MonsterKill mk = new MonsterKill();
            mk.ActorId = actorId;
            mk.KillNum++;
            NetProxy.shortInfo.MonsterKills.Add(mk);
        }
        // Reset so the second list gets its own lookup and does not inherit the result of the
        // first.
        hasKill = false;
        for (int i = NetProxy.shortInfo.MonsterKillsLevel.Count - 1; i > -1; i--)
        {
            if (NetProxy.shortInfo.MonsterKillsLevel[i].ActorId == actorId)
            {
                hasKill = true;
                NetProxy.shortInfo.MonsterKillsLevel[i].KillNum++;
                break;
            }
        }
        if (!hasKill)
        {
            MonsterKill mk = new MonsterKill();
            mk.ActorId = actorId;
            mk.KillNum++;
            NetProxy.shortInfo.MonsterKillsLevel.Add(mk);
        }
    }

    public static void SynKillMonster(List<MonsterKill> monsterLevelKills)
    {
        // Adds each given count into MonsterKillsTotal, matching entries by ActorId. For example,
        // totals {5: 10} plus input {5: 3, 7: 2} give {5: 13, 7: 2}.
        for (int i = monsterLevelKills.Count - 1; i > -1; i--)
        {
            bool hasKill = false;
            for (int j = NetProxy.gameInfo.MonsterKillsTotal.Count - 1; j > -1; j--)
            {
                if (NetProxy.gameInfo.MonsterKillsTotal[j].ActorId == monsterLevelKills[i].ActorId)
                {
                    hasKill = true;
                    NetProxy.gameInfo.MonsterKillsTotal[j].KillNum += monsterLevelKills[i].KillNum;
                    break;
                }
            }
            if (!hasKill)
            {
                MonsterKill mk = new MonsterKill();
                mk.ActorId = monsterLevelKills[i].ActorId;
                mk.KillNum = monsterLevelKills[i].KillNum;
                NetProxy.gameInfo.MonsterKillsTotal.Add(mk);
            }
        }
    }

    public static uint GetShortMonsterDieCount()
    {
        uint monsterDie = 0;
        // Total kills across every monster in shortInfo.MonsterKills.
        for (int i = 0; i < NetProxy.shortInfo.MonsterKills.Count; i++)
        {
            monsterDie += NetProxy.shortInfo.MonsterKills[i].KillNum;
        }
        return monsterDie;
    }

    public static uint GetMonsterDieCount()
    {
        uint monsterDie = 0;
        // Total kills across every monster in MonsterKillsTotal.
        for (int i = 0; i < NetProxy.gameInfo.MonsterKillsTotal.Count; i++)
        {
            monsterDie += NetProxy.gameInfo.MonsterKillsTotal[i].KillNum;
        }
        return monsterDie;
    }

    public static uint GetMonsterDieCount(uint id)
    {
        for (int i = 0; i < NetProxy.gameInfo.MonsterKillsTotal.Count; i++)
        {
            if (NetProxy.gameInfo.MonsterKillsTotal[i].ActorId == id)
            {
                return NetProxy.gameInfo.MonsterKillsTotal[i].KillNum;
            }
        }
        // A monster never recorded reads as zero kills.
        return 0;
    }
    #endregion
}
