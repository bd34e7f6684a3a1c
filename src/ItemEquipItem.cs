/*
 * Shows one equipment slot of the player's character, either the equipped item or a lock. The slot
 * index selects this slot's unlock rule from the EquipSlotCFG row for the player's cfgId. While
 * enabled, the slot listens for equip selection, a pending switch, equip success and slot-unlock
 * success, and redraws through Clear and UpdateData. A click opens an unlock dialog for a locked
 * slot, sends a pending switch and shows the new item, or shows the details of the equipped item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemEquipItem : MonoBehaviour
{
    /// <summary>
    /// Zero-based index into the '|'-separated EquipSlotCFG fields, and the slot number sent to the
    /// server. Slots 1 and 3 open item details to their right and all others to their left.
    /// </summary>
    public int itemSlot;
    
    public Text itemName;
    public Image itemIcon;
    public GameObject itemOn;
    public GameObject itemOff;
    public GameObject switchObj;
    public GameObject locked1;
    public GameObject locked2;
    public GameObject selected;
    public GameObject effect;
    public ItemView itemView;

    private ItemVo itemVo;
    private ItemVo preSwitchItemVo;
    private uint unlockType;
    private uint unlockParam1;
    private uint unlockParam2;
    private void Awake()
    {
        // Type, Param1 and Param2 each hold one '|' entry per slot, so Type "1|1|2|2" with
        // itemSlot 2 gives "2". An itemSlot past the last entry throws. These values must be set
        // before Clear reads unlockType.
        unlockType = uint.Parse(EquipSlotCFG.items[GameData.myData.cfgId.ToString()].Type.Split('|')[itemSlot]);
        unlockParam1 = uint.Parse(EquipSlotCFG.items[GameData.myData.cfgId.ToString()].Param1.Split('|')[itemSlot]);
        unlockParam2 = uint.Parse(EquipSlotCFG.items[GameData.myData.cfgId.ToString()].Param2.Split('|')[itemSlot]);
    }

    
    void OnEnable()
    {
        EventSystem.AddEvent(EventType.SelectEquip, SelectEquip);
        EventSystem.AddEvent(EventType.PreSwitchEquip, PreSwitchEquip);
        EventSystem.AddEvent(EventType.Net_EquipItemSuccess, UpdateData);
        EventSystem.AddEvent(EventType.Net_UnlockSlotSuccess, OnUnlockSlotSuccess);
        var count = DataManager.GetMonsterDieCount();
    }

    void OnDisable()
    {
        // Removes exactly the handlers added in OnEnable, so a disabled slot does not react to
        // these events.
        EventSystem.RemoveEvent(EventType.SelectEquip, SelectEquip);
        EventSystem.RemoveEvent(EventType.PreSwitchEquip, PreSwitchEquip);
        EventSystem.RemoveEvent(EventType.Net_EquipItemSuccess, UpdateData);
        EventSystem.RemoveEvent(EventType.Net_UnlockSlotSuccess, OnUnlockSlotSuccess);
    }
    public void UpdateData(EventData data = null)
    {
        // Clear first resets the slot to the empty or locked look, so only a slot with an equipped
        // id above 0 gets its name and icon filled in. The icon arrives through a callback and is
        // shown only when that runs.
        Clear();
        var id = DataManager.GetEquipItem(itemSlot);
        if (id > 0)
        {
            itemVo = ItemCFG.items[id.ToString()];
            itemOn.SetActive(true);
            itemOff.SetActive(false);
            itemName.text = "<color=#dfd095>" +LanguageManager.GetText(itemVo.Name.ToString())+"</color>";
            Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.ItemIcon.ToString(), delegate (Sprite icon) {
                itemIcon.sprite = icon;
                itemIcon.gameObject.SetActive(true);
            });
        }
    }
    public void PreSwitchEquip(EventData eventData)
    {
        preSwitchItemVo = eventData.data as ItemVo;
        // The switch marker appears only when a candidate item is pending and this slot already
        // holds an item. Event data that is not an ItemVo counts as no candidate.
        if (preSwitchItemVo != null && itemVo != null)
        {
            switchObj.SetActive(true);
        }
        else {
            switchObj.SetActive(false);
        }
    }

    public void Unlock()
    {
        if(! DataManager.HasUnlockEquipSlot(itemSlot))
        {
            if(unlockType == (uint)UnlockItemType.KILL_MONSTER)
            {
                var num = DataManager.GetMonsterDieCount();
                // With enough kills the dialog is free, with cost 0 and no cancel button.
                // Otherwise it shows the required count with the current count in brackets, such
                // as "50(12)", and offers a diamond unlock that costs unlockParam2. A locked slot
                // with any other unlock type does nothing when clicked.
                if(num >= unlockParam1)
                {
                    var str1 = StringUtil.replace(LanguageManager.GetText("210209"), unlockParam1.ToString());
                    ItemUnlockView.Open(LanguageManager.GetText("210197"), "<color=#aeff00>"+str1+"</color>", string.Empty, 0, false, delegate () { Unlock_(itemSlot,0); });
                }
                else
                {
                    var str1 = StringUtil.replace(LanguageManager.GetText("210209"), unlockParam1 + "(" + num + ")");
                    var str2 = LanguageManager.GetText("210200");
                    ItemUnlockView.Open(LanguageManager.GetText("210197"), "<color=#f8140f>" + str1 + "</color>", str2, unlockParam2, true, delegate () { Unlock_(itemSlot, unlockParam2); });
                }
            }
            else if (unlockType == (uint)UnlockItemType.CASH_INPUT)
            {
                var str1 = LanguageManager.GetText("210198");
                var str2 = LanguageManager.GetText("210199");
                ItemUnlockView.Open(LanguageManager.GetText("210197"), str1, str2, unlockParam1, true, delegate () { Unlock_(itemSlot, unlockParam1); });
            }
            return;
        }
        if (itemVo != null)
        {
            if (preSwitchItemVo != null)
            {
                switchObj.SetActive(false);
                // Equips the pending candidate in this slot, shows its details beside the slot and
                // redraws from DataManager. The candidate is then dropped, so the next click shows
                // details again.
                NetSend.EquipItem(preSwitchItemVo.Id, (uint)itemSlot);
                if (itemSlot == 1 || itemSlot == 3)
                {
                    itemView.SelectItem(preSwitchItemVo, transform.position + new Vector3(260, 5, 0));
                }
                else
                {
                    itemView.SelectItem(preSwitchItemVo, transform.position + new Vector3(-260, 5, 0));
                }
                UpdateData();
                preSwitchItemVo = null;
                return;
            }
            if (itemSlot == 1 || itemSlot == 3)
            {
                itemView.SelectItem(itemVo, transform.position + new Vector3(260, 5, 0));
            }
            else
            {
                itemView.SelectItem(itemVo, transform.position + new Vector3(-260, 5, 0));
            }
        }
    }

    void Unlock_(int itemSlot,uint cost = 0)
    {
        // A cost of 0 skips the diamond check. A cost above the current Diamond count shows a
        // message and sends nothing. The itemSlot parameter hides the field of the same name.
        if (cost > 0 && cost > DataManager.Diamond)
        {
            EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210185"));
            return;
        }
        ReportManager.ReportUnlockEquipSlot(cost);
        NetSend.UnlockEquipSlot((uint)itemSlot);
    }


    public void OnUnlockSlotSuccess(EventData eventData)
    {
        // Only the slot whose index matches the unlocked one redraws, changing from the locked
        // look to the empty unlocked look.
        if(itemSlot == (int)eventData.data)
        {
            Clear();
        }
    }

    public void SelectEquip(EventData eventData)
    {
        // When the selected item is the one equipped here, the highlight is moved under this slot
        // and onto its position.
        if(itemVo != null && (eventData.data as ItemVo).Id == itemVo.Id)
        {
            selected.SetActive(true);
            selected.transform.parent = transform;
            selected.transform.position = transform.position;
        }
    }
    public void Clear()
    {
        itemVo = null;
        preSwitchItemVo = null;
        selected.SetActive(false);
        itemIcon.gameObject.SetActive(false);
        // An unlocked slot shows an empty name. A locked slot shows locked1 for kill-count unlocks
        // or locked2 for paid unlocks, plus the locked label.
        if(DataManager.HasUnlockEquipSlot(itemSlot))
        {
            locked1.SetActive(false);
            locked2.SetActive(false);
            itemName.text = "<color=#4f443e>" + LanguageManager.GetText(string.Empty) + "</color>";
        }
        else
        {
            locked1.SetActive(unlockType == (uint)UnlockItemType.KILL_MONSTER);
            locked2.SetActive(unlockType == (uint)UnlockItemType.CASH_INPUT);
            itemName.text = "<color=#4f443e>" + LanguageManager.GetText("210197") + "</color>";
        }
        itemOn.SetActive(false);
        itemOff.SetActive(true);
        switchObj.SetActive(false);
        
    }
}
