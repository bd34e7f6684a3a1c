/*
 * Static item logic that turns item configuration records into game actions: using a carried item
 * plays a sound and either changes local state or sends a network request, while methods such as
 * ResetLevel, Trans, AddBuff and DeleteBuff apply effects to scene objects found by id. Picking
 * items up updates the shared NetProxy.shortInfo and gameInfo records and drops displaced items
 * back onto the map at the player's position. Other helpers read that same state to pick display
 * names, find decorations and apply shop purchases.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class ItemUtil {
    public static Dictionary<uint, float> itemCD = new Dictionary<uint, float>();

    /// <summary>
    /// The cooldown event goes out before any check, and the result is false only for sub type 5
    /// when energy is already full; every other path, including non-type-3 items and unmatched sub
    /// types, returns true.
    /// </summary>
    public static bool UseItem(uint id)
    {
        var vo = ItemCFG.items[id.ToString()];
        EventSystem.DispatchEvent(EventType.UpdateUseItemCD);
        if (vo.Type == 3)
        {
            if (vo.SubType == 5)
            {
                if (GameData.myself.actorData.currSpValue >= GameData.myself.actorData.maxSpValue)
                {
                    return false;
                }
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2007"].Value);
                // The energy gained is the parameter times spEnergy[0], for example a parameter of
                // "2" with spEnergy[0] of 50 adds 100.
                GameData.myself.AddEnergy(uint.Parse(vo.ParamValue) * GameData.myData.spEnergy[0]);
            }
            else if (vo.SubType == 3)
            {
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2006"].Value);
                Singleton<MapManager>.Instance.RandomDrop(uint.Parse(vo.ParamValue), GameData.myself.transform.position, false);
            }
            else if (vo.SubType == 1)
            {
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2006"].Value);
                SkillManager.ShowEffect(GameData.myself.transform.position, "ItemFX_GetCoin", 2);
                Singleton<MapManager>.Instance.RandomDrop(uint.Parse(vo.ParamValue), GameData.myself.transform.position, false);
            }
            else if (vo.SubType == 6)
            {
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2006"].Value);
                // The skill level key is built by appending "_1" to the item's parameter.
                NetSend.UseMagic(GameData.myself, SkillLevelCFG.items[vo.ParamValue + "_1"]);
            }
            else if (vo.SubType == 2)
            {
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2006"].Value);
                NetSend.ResetLevel(Random.Range(0, 1000000));
            }
            else if (vo.SubType == 7)
            {
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2006"].Value);
                NetSend.AddBuff(NetProxy.userId, vo.ParamValue, "0|0|0|0|0|0|0");
            }
            else if (vo.SubType == 4)
            {
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2006"].Value);
                NetSend.Trans(NetProxy.userId, MapManager.FindGridByRange(GameData.myself.transform.position, int.Parse(vo.ParamValue), 1, MathUtil.GetRand(MathRandomEnum.Private)));
            }
        }
        return true;
    }

    /// <summary>
    /// The one-second tween only reassigns the player's position to itself, so it serves as a delay
    /// while the effect plays. The seed is set before Enter so any MathUtil draws made during Enter
    /// come from the freshly seeded generators.
    /// </summary>
    public static void ResetLevel(int randseed)
    {
        SkillManager.ShowEffect(GameData.myself.transform.position, "ItemFX_NameCard", 2);
        DOTween.To(() => 1f, s => {
            GameData.myself.transform.position = GameData.myself.transform.position;
        }, 0, 1).onComplete = () =>
            {
                MathUtil.SetSeed(randseed);
                Singleton<MapManager>.Instance.Enter();
            };
    }

    public static void AddBuff(uint uid, string buffs, string buffFigues)
    {
        SceneBase s = SceneBase.Find(uid);
        if (s != null)
        {
            (s as Actor).AddBuff(null, buffs, buffFigues);
        }
    }

    public static void DeleteBuff(uint uid, uint buffId)
    {
        SceneBase s = SceneBase.Find(uid);
        if (s != null)
        {
            (s as Actor).DeleteBuff(buffId);
        }
    }

    /// <summary>
    /// Ids that are not found or are not actors are ignored. The actor stays forbidden for a 0.2
    /// second delay, then is unlocked, placed at grid cell x, y and given the arrival effect.
    /// </summary>
    public static void Trans(uint uid, int x, int y)
    {
        SceneBase s = SceneBase.Find(uid);
        if(s != null && s is Actor)
        {
            (s as Actor).isForbid = true;
            SkillManager.ShowEffect(s.transform.position, "ItemFX_teleportIn", 2);
            DOTween.To(() => 1f, s2 => {
                s.transform.position = s.transform.position;
            }, 0, 0.2f).onComplete = () => {
                (s as Actor).isForbid = false;
                s.transform.position = MapManager.GetPos(x, y);
                SkillManager.ShowEffect(s.transform.position, "ItemFX_teleportOut", 2);
            };
        }
    }

    /// <summary>
    /// Items that are not treasures or are already unlocked take effect at once; locked treasures
    /// are recorded on first pickup, and anything else is dropped back at the player's position.
    /// </summary>
    public static void GetItem(ItemVo itemVo, uint itemNum)
    {
        if(itemVo.IsTreasure == 0 || NetProxy.gameInfo.UnlockItems.Contains(itemVo.Id))
        {
            // Only one kind of type 3 item is carried at a time: carrying id 5 with count 2 and
            // picking up 5 with count 3 gives 5 with count 5, while picking up id 7 drops the 5s
            // and carries 7 instead.
            if (itemVo.Type == 3)
            {
                if(NetProxy.shortInfo.ItemId == 0)
                {
                    NetProxy.shortInfo.ItemId = itemVo.Id;
                    NetProxy.shortInfo.ItemNum = itemNum;
                }else if (NetProxy.shortInfo.ItemId != 0)
                {
                    if (NetProxy.shortInfo.ItemId != itemVo.Id)
                    {
                        Singleton<MapManager>.Instance.CreateDropItem(NetProxy.shortInfo.ItemId, NetProxy.shortInfo.ItemNum, GameData.myself.transform.position);
                        NetProxy.shortInfo.ItemId = itemVo.Id;
                        NetProxy.shortInfo.ItemNum = itemNum;
                    }
                    else
                    {
                        NetProxy.shortInfo.ItemNum += itemNum;
                    }
                }
                EventSystem.DispatchEvent(EventType.UpdateCarryItem);
            }
            else if (itemVo.Type == 4)
            {
                // A duplicate accessory is dropped back on the map, and the return skips the
                // unlock report below.
                if (NetProxy.shortInfo.Accessorys.Contains(itemVo.Id))
                {
                    Singleton<MapManager>.Instance.CreateDropItem(itemVo.Id, 1, GameData.myself.transform.position);
                    return;
                }
                var decorationVo = DecorationCFG.items[itemVo.Id.ToString()];
                // SingleOrDefault throws if more than one held accessory shares the group, so this
                // relies on at most one accessory per group, which the swap below keeps.
                var exitItemVo = GameData.myData.accessorys.Where(o => o.Group == decorationVo.Group).SingleOrDefault();
                if (exitItemVo != null)
                {
                    Singleton<MapManager>.Instance.CreateDropItem(exitItemVo.Id, 1, GameData.myself.transform.position);
                    NetProxy.shortInfo.Accessorys.Remove(exitItemVo.Id);
                    NetSend.AbandonADecoration(NetProxy.userId, exitItemVo.Id);
                }
                NetProxy.shortInfo.Accessorys.Add(itemVo.Id);
                NetSend.GainADecoration(NetProxy.userId, itemVo.Id);
                GameData.FreshAccessorys();
            }

            // Reached for non-treasure items too, so the first pickup of any applied item reports
            // it as unlocked.
            if (!NetProxy.gameInfo.UnlockItems.Contains(itemVo.Id))
            {
                NetSend.GetItem(itemVo.Id, LockType.Unlocked);
            }
        }
        else if(!NetProxy.gameInfo.LockItems.Contains(itemVo.Id))
        {
            // A treasure already being unlocked is dropped back rather than sent again; otherwise
            // the player sees the first-find tip and the server is told the item is locked.
            bool isHas = false;
            //是否要解锁
            for (int i = 0; i < NetProxy.gameInfo.UnlockingItems.Count; i++)
            {
                if (NetProxy.gameInfo.UnlockingItems[i].ItemId == itemVo.Id)
                {
                    isHas = true;
                    break;
                }
            }
            if (isHas)
            {
                Singleton<MapManager>.Instance.CreateDropItem(itemVo.Id, 1, GameData.myself.transform.position);
                return;
            }
            //首次获得提示
            EventSystem.DispatchEvent(EventType.GetItemTip, StringUtil.replace( LanguageManager.GetText("210224"), "<color=#ffc30e>" + LanguageManager.GetText(itemVo.MapName.ToString()) + "</color>"), "f4eedb", 3.0f);
            NetSend.GetItem(itemVo.Id, LockType.Locked);
        }
        else
        {
            Singleton<MapManager>.Instance.CreateDropItem(itemVo.Id, 1, GameData.myself.transform.position);
        }
    }

    /// <summary>
    /// Requests the key only in single player, and only if it is neither held nor already used.
    /// </summary>
    public static void GetKey(uint id)
    {
        if (NetProxy.isMultPlayer)
        {
            return;
        }

        if (NetProxy.gameInfo.WorldKeys.Contains(id))
        {
            return;
        }
        if(NetProxy.gameInfo.UsedWorldKeys.Contains(id))
        {
            return;
        }
        NetSend.GetKey(id);
    }

    /// <summary>
    /// Unlocked items, non-treasures, types other than 3 and 4, and all items in multiplayer show
    /// their real name; only locked type 3 or 4 treasures in single player show the map name.
    /// </summary>
    public static string ItemName(ItemVo itemVo)
    {
        if (!NetProxy.isMultPlayer)
        {
            if(itemVo.IsTreasure == 1)
            {
                if (itemVo.Type == 3 || itemVo.Type == 4)
                {
                    if (!NetProxy.gameInfo.UnlockItems.Contains(itemVo.Id))
                    {
                        return itemVo.MapName.ToString();
                    }
                }
            }
        }
        
        return itemVo.Name.ToString();
    }

    /// <summary>
    /// Scanning from the end means that when several accessories share the type, the last one in
    /// the list is returned; null means none match.
    /// </summary>
    public static DecorationVo IsHaveDecorationType(DecorationType decorationType, Actor actor)
    {
        for (int i = actor.actorData.accessorys.Count - 1; i > -1; i--)
        {
            var dc = actor.actorData.accessorys[i];
            if (dc.Type == (uint)decorationType)
            {
                return dc;
            }
        }

        return null;
    }

    /// <summary>
    /// Unknown shop ids and types other than 1 and 2 change nothing.
    /// </summary>
    public static void BuySuccess(uint shopId)
    {
        if (ShopCFG.items.TryGetValue(shopId.ToString(), out var vo))
        {
            if (vo.Type == 1)
            {
                NetProxy.gameInfo.DiamondCharge += vo.Num;
            }
            else if (vo.Type == 2)
            {
                NetProxy.gameInfo.UnlockItems.Add(vo.ItemId);
            }
        }
    }
}
