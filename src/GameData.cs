/*
 * Holds the local player's session state as statics. Reset rebuilds myData from the server role id
 * and, unless the role is dead, restores HP, elements and skills. It then calls FreshAccessorys,
 * which applies the accessory ids from NetProxy.shortInfo. FreshNewAccessorys first rebuilds that
 * id list from the current role's equip slots.
 */
using System.Collections.Generic;
using System.Linq;

public class GameData
{
    public static int frameCount;
    public static Player myself;
    public static ActorData myData;
    public static uint surviveTime = 0;
    public static uint surviveStartTime = 0;
    public static List<uint> elements = new List<uint>();

    public static void Reset()
    {
        myData = new ActorData(NetProxy.gameInfo.RoleId);
        if (!NetProxy.gameInfo.IsDead)
        {
            // A stored HP of 0 keeps the full HP that the ActorData constructor set.
            if (NetProxy.shortInfo.RoleHp != 0)
            {
                myData.currHp = NetProxy.shortInfo.RoleHp;
            }
            if (NetProxy.shortInfo.Elements.Count > 0)
            {
                myData.elements = NetProxy.shortInfo.Elements.ToList();
                SkillManager.LoadAllSkill(myData.cfgId, myData.elements);
            }
        }
        if (NetProxy.gameInfo.IsGuide)
        {
            // Guide mode starts with no elements, even when they were restored above.
            myData.elements.Clear();
        }
        FreshAccessorys();
    }

    public static void FreshAccessorys()
    {
        myData.accessory.Clear();
        // A copy of shortInfo.Accessorys replaces the list; UpdateData then recomputes maxHp and
        // energy without changing currHp.
        myData.accessory = NetProxy.shortInfo.Accessorys.ToList();
        myData.UpdateData();
    }

    public static void FreshNewAccessorys()
    {
        NetProxy.shortInfo.Accessorys.Clear();
        for (int i = 0; i < NetProxy.gameInfo.ActorEquip.Count; i++)
        {
            // Only the first equip entry whose RoleId matches is used; if none matches, the
            // accessory list stays empty.
            if (NetProxy.gameInfo.ActorEquip[i].RoleId == NetProxy.gameInfo.RoleId)
            {
                for (int j = 0; j < NetProxy.gameInfo.ActorEquip[i].EquipSlot.Count; j++)
                {
                    if (NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].ItemId != 0)
                    {
                        NetProxy.shortInfo.Accessorys.Add(NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].ItemId);
                    }
                }
                break;
            }
        }
        ReportManager.ReportAccessoryEquip();
        FreshAccessorys();
    }
}
