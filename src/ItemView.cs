/*
 * Drives a two-page item window in which OpenEquipView or OpenUnlockView leave the landing page
 * for an equip or an unlock sub-panel. Both set isEquipView and call UpdateData, which filters the
 * item config table against the player's unlock state into a pooled grid of ItemViewItem cells. A
 * cell's tap reaches SelectItem, which stores the chosen item in itemVo for the EquipItem and
 * UnlockingItem buttons to send to the server. Server success events, subscribed only while the
 * object is enabled, rebuild the grid and the unlock slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class ItemView : MonoBehaviour 
{
    public GameObject subView1;
    public GameObject subView2;

    public GameObject guide;

    public Text guideTxt1;
    public Text guideTxt2;
    public Text guideTxt3;

    public Text dialogTxt;
    public Text subEquipTxt;
    public Text subUnlockTxt;

    public Text conditionTxt;

    public GameObject itemPrefab;
    public Grid itemGrid;
    public Scrollbar scrollbar;
    public ScrollRect scrollRect;
    public RectTransform rectTransform;

    public List<ItemViewItem> itemList = new List<ItemViewItem>();
    public List<ItemEquipItem> itemEquipList = new List<ItemEquipItem>();
    public List<ItemUnlockItem> itemUnlockList = new List<ItemUnlockItem>();
    public GameObject selected1;
    public GameObject selected2;

    public ItemTip itemTip;
    private bool isEquipView = false;

    public GameObject subEquipView;
    public GameObject subUnlockView;

    private ItemVo itemVo;

    public Text equipTxt;
    public GameObject equipBtn;

    public Text unlockTxt;
    public Text unlockTime;
    public GameObject unlockBtn;

    /// <summary>
    /// Each time the window is shown it returns to the landing page with nothing selected, so the
    /// equip and unlock buttons cannot act until a cell is picked. The condition text appears only
    /// when no items are unlocked, the same case in which OpenEquipView refuses to open.
    /// </summary>
    private void OnEnable()
    {
        dialogTxt.text = LanguageManager.GetText("210191");
        subEquipTxt.text = LanguageManager.GetText("210192");
        subUnlockTxt.text = LanguageManager.GetText("210193");
        unlockTxt.text = LanguageManager.GetText("210193");
        conditionTxt.text = LanguageManager.GetText("210208");
        conditionTxt.gameObject.SetActive(NetProxy.gameInfo.UnlockItems.Count == 0);

        itemVo = null;
        guide.SetActive(false);
        selected1.SetActive(false);
        selected2.SetActive(false);
        equipBtn.SetActive(false);
        unlockBtn.SetActive(false);
        subView1.SetActive(true);
        subView2.SetActive(false);
        isEquipView = false;
        
        // Paired with the removals in OnDisable, so a hidden window receives no network callbacks.
        EventSystem.AddEvent(EventType.Net_EquipItemSuccess, OnEquipItemSuccess);
        EventSystem.AddEvent(EventType.Net_UnlockingItemSuccess, OnUnlockingItemSuccess);
        EventSystem.AddEvent(EventType.Net_UnlockedItemSuccess, OnUnlockedItemSuccess);
    }

    private void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.Net_EquipItemSuccess, OnEquipItemSuccess);
        EventSystem.RemoveEvent(EventType.Net_UnlockingItemSuccess, OnUnlockingItemSuccess);
        EventSystem.RemoveEvent(EventType.Net_UnlockedItemSuccess, OnUnlockedItemSuccess);
    }

    public void OpenEquipView()
    {
        // With no unlocked items the equip grid would be empty, so the landing page stays.
        if (NetProxy.gameInfo.UnlockItems.Count == 0) return;

        ShowGuide(Flag.GuideAccessoryViewEquip);

        subView1.SetActive(false);
        subView2.SetActive(true);
        subEquipView.SetActive(true);
        subUnlockView.SetActive(false);
        itemVo = null;
        isEquipView = true;
        UpdateData();
        UpdateEquip();
        // Cleared after UpdateData, because both the SortNew ordering and each cell's new marker
        // read this set; the markers show this once and are gone on the next rebuild.
        DataManager.newUnlockItems.Clear();
    }

    public void OpenUnlockView()
    {
        ShowGuide(Flag.GuideAccessoryViewUnlock);

        subView1.SetActive(false);
        subView2.SetActive(true);
        subEquipView.SetActive(false);
        subUnlockView.SetActive(true);
        itemVo = null;
        isEquipView = false;
        UpdateData();
        UpdateUnlocking();
    }

    /// <summary>
    /// Rebuilds the whole grid on every call: resets the pooled cells, collects the items for the
    /// current page, grows the pool as needed, then resizes and rewinds the scroll content.
    /// </summary>
    public void UpdateData()
    {
        List<ItemVo> haveList = new List<ItemVo>();

        // Up to the first twenty pooled cells stay visible but emptied, so the grid shows blank
        // slots when fewer items match; later cells are hidden unless the fill loop below reuses
        // them.
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i >= 20)
            {
                itemList[i].gameObject.SetActive(false);
            }
            else
            {
                itemList[i].gameObject.SetActive(true);
                itemList[i].Clear();
            }
        }
        if (isEquipView)
        {
            // The equip page lists only unlocked items whose Type is 4.
            ItemCFG.items.Foreach((KeyValuePair<string, ItemVo> vo) => 
            {
                if (NetProxy.gameInfo.UnlockItems.Contains(vo.Value.Id) && vo.Value.Type == 4)
                {
                    haveList.Add(vo.Value);
                }
            });
            
            haveList.Sort(SortNew);
        }
        else
        {
            // The unlock page lists items that are not unlocked and for which
            // DataManager.HasSearchTreasure is false.
            ItemCFG.items.Foreach((KeyValuePair<string, ItemVo> vo) =>
            {
                if (!NetProxy.gameInfo.UnlockItems.Contains(vo.Value.Id) && !DataManager.HasSearchTreasure(vo.Value.Id))
                {
                    haveList.Add(vo.Value);
                }
            });

            haveList.Sort(SortLocked);
        }

        for (int i = 0; i < haveList.Count; i++)
        {
            if (i >= itemList.Count)
            {
                // The pool only grows; new cells are parented to the grid and reused by later
                // calls.
                itemList.Add(Instantiate(itemPrefab, itemGrid.transform).GetComponent<ItemViewItem>());
            }

            itemList[i].gameObject.SetActive(true);
            itemList[i].SetData(haveList[i]);
        }

        // Height is rows times itemGrid.width, with rows = ceil(count / lineCount); for example 23
        // items and a lineCount of 5 give ceil(4.6) = 5 rows. The float casts keep the division
        // from truncating before the ceiling.
        rectTransform.sizeDelta = new Vector2(1, Mathf.CeilToInt((float)haveList.Count / (float)itemGrid.lineCount) * itemGrid.width);
        // A value of 1 puts a ScrollRect at its top, so each rebuild starts at the first row.
        scrollRect.verticalNormalizedPosition = 1;
        itemGrid.ResetPosition();
    }

    private void UpdateEquip()
    {
        for(int i = 0; i < itemEquipList.Count; i++)
        {
            itemEquipList[i].UpdateData(null);
        }
    }

    /// <summary>
    /// Hides the selection marker and unlock button, empties every slot cell, then places each
    /// in-progress unlock into the cell indexed by its Slot.
    /// </summary>
    public void UpdateUnlocking()
    {
        selected1.SetActive(false);
        unlockBtn.SetActive(false);

        for (int i = 0; i < itemUnlockList.Count; i++)
        {
            itemUnlockList[i].Clear();
        }

        for (int i = 0; i < NetProxy.gameInfo.UnlockingItems.Count; i++)
        {
            // Entries whose Slot has no matching cell are skipped instead of indexing past the
            // list.
            if (NetProxy.gameInfo.UnlockingItems[i].Slot >= itemUnlockList.Count) continue;

            itemUnlockList[(int)NetProxy.gameInfo.UnlockingItems[i].Slot].SetData(NetProxy.gameInfo.UnlockingItems[i]);
        }
    }

    /// <summary>
    /// Called by a cell with its item and a tip position. Dispatching SelectEquip lets every
    /// enabled cell compare the item with its own and mark itself on a match.
    /// </summary>
    public void SelectItem(ItemVo vo, Vector3 position)
    {
        itemVo = vo;
        equipBtn.SetActive(true);
        selected2.SetActive(false);
        itemTip.Show(vo, position);

        EventSystem.DispatchEvent(EventType.SelectEquip, itemVo);

        // The label depends on whether the item is already equipped, matching EquipItem, which
        // sends item id 0 to that slot in that case.
        equipTxt.text = LanguageManager.GetText(DataManager.HasEquipItem(itemVo.Id) ? "210196" : "210195");
        // Hidden for items HasSearchTreasure reports, the same case UnlockingItem rejects with a
        // message.
        unlockBtn.SetActive(!DataManager.HasSearchTreasure(vo.Id));

        if (isEquipView)
        {
            // PreSwitchEquip carries the item only when it is not equipped and CanEquipItem is
            // false; otherwise it carries null.
            if (!DataManager.HasEquipItem(itemVo.Id) && !DataManager.CanEquipItem())
            {
                EventSystem.DispatchEvent(EventType.PreSwitchEquip, itemVo);
            }
            else
            {
                EventSystem.DispatchEvent(EventType.PreSwitchEquip, null);
            }
        }
        else
        {
            // Splits TimeCost into hours and leftover minutes; an integer 5400 gives 5400 / 3600 =
            // 1 and 5400 % 3600 / 60 = 30.
            unlockTime.text = StringUtil.replace(LanguageManager.GetText("210204"), vo.TimeCost / 3600, vo.TimeCost % 3600 / 60);
        }
    }

    /// <summary>
    /// An item already in a slot is sent with item id 0 for that slot. Otherwise the player's own
    /// ActorEquip entry, found by RoleId, is scanned and the item goes to its first unlocked empty
    /// slot. If no entry matches the RoleId, nothing is sent.
    /// </summary>
    public void EquipItem()
    {
        if (itemVo != null)
        {
            // -1 means the item is in no slot.
            int slot = DataManager.GetEquipSlot(itemVo.Id);
            if (slot != -1)
            {
                NetSend.EquipItem(0, (uint)slot);
            }
            else
            {
                for (int i = 0; i < NetProxy.gameInfo.ActorEquip.Count; i++)
                {
                    if (NetProxy.gameInfo.ActorEquip[i].RoleId == NetProxy.gameInfo.RoleId)
                    {
                        for (int j = 0; j < NetProxy.gameInfo.ActorEquip[i].EquipSlot.Count; j++)
                        {
                            if (NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].LockType == LockType.Unlocked && NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].ItemId == 0)
                            {
                                NetSend.EquipItem((uint)itemVo.Id, NetProxy.gameInfo.ActorEquip[i].EquipSlot[j].Slot);
                                return;
                            }
                        }
                        // Reached only when the player's entry has no unlocked slot with ItemId 0.
                        EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210214"));
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the grid, then relabels the button for the item still selected.
    /// </summary>
    public void OnEquipItemSuccess(EventData eventData)
    {
        UpdateData();
        equipTxt.text = LanguageManager.GetText(DataManager.HasEquipItem(itemVo.Id) ? "210196" : "210195");
    }

    /// <summary>
    /// An entry with ItemId 0 counts as a free unlock slot; the request names only the item, not
    /// the slot.
    /// </summary>
    public void UnlockingItem()
    {
        if (itemVo != null)
        {
            if (!DataManager.HasSearchTreasure(itemVo.Id))
            {
                for (int i = 0; i < NetProxy.gameInfo.UnlockingItems.Count; i++)
                {
                    if (NetProxy.gameInfo.UnlockingItems[i].ItemId == 0)
                    {
                        NetSend.UnlockingItem((uint)itemVo.Id);
                        return;
                    }
                }
                EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210213"));
            }
            else
            {
                EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210212"));
            }
        }
    }

    /// <summary>
    /// Drops the selection, then rebuilds the grid and the slot cells from the new server state.
    /// </summary>
    public void OnUnlockingItemSuccess(EventData data)
    {
        itemVo = null;
        UpdateData();
        UpdateUnlocking();
    }

    /// <summary>
    /// Only the slot cells change here; the grid is left as it is.
    /// </summary>
    public void OnUnlockedItemSuccess(EventData data)
    {
        UpdateUnlocking();
    }

    /// <summary>
    /// Earliest Time.time at which CloseGuide may hide the guide.
    /// </summary>
    private float closeGuideTime;
    /// <summary>
    /// Each guide shows once: if the server already has the flag it stays hidden; otherwise AddFlag
    /// is sent at the moment it is shown. For any other flag only the timer is set.
    /// </summary>
    public void ShowGuide(Flag flag)
    {
        if (NetProxy.gameInfo.Flags.Contains((uint)flag))
        {
            guide.SetActive(false);
        }
        else
        {
            // The two-second delay keeps a tap made right after opening from dismissing the guide.
            closeGuideTime = Time.time + 2f;
            if (flag == Flag.GuideAccessoryViewEquip)
            {
                NetSend.AddFlag(flag);
                guide.SetActive(true);
                guideTxt1.text = LanguageManager.GetText("210250");
                guideTxt2.text = LanguageManager.GetText("210251");
                guideTxt3.text = LanguageManager.GetText("210253");
            }
            else if (flag == Flag.GuideAccessoryViewUnlock)
            {
                NetSend.AddFlag(flag);
                guide.SetActive(true);
                guideTxt1.text = LanguageManager.GetText("210247");
                guideTxt2.text = LanguageManager.GetText("210248");
                guideTxt3.text = LanguageManager.GetText("210249");
            }
        }
    }
    /// <summary>
    /// Taps within two seconds of ShowGuide are ignored.
    /// </summary>
    public void CloseGuide()
    {
        if (Time.time > closeGuideTime)
        {
            guide.SetActive(false);
        }
    }

    /// <summary>
    /// Puts items in newUnlockItems first, then orders by descending Id; for two items that are
    /// both new or both not new, Id 7 comes before Id 3.
    /// </summary>
    int SortNew(ItemVo itemVo1, ItemVo itemVo2)
    {
        bool b1 = DataManager.newUnlockItems.Contains(itemVo1.Id);
        bool b2 = DataManager.newUnlockItems.Contains(itemVo2.Id);
        if (b1 && !b2)
        {
            return -1;
        }
        else if (!b1 && b2)
        {
            return 1;
        }
        else
        {
            return itemVo1.Id > itemVo2.Id ? -1 : 1;
        }
    }

    /// <summary>
    /// Same ordering as SortNew, but the front group is the items in LockItems.
    /// </summary>
    int SortLocked(ItemVo itemVo1, ItemVo itemVo2)
    {
        bool b1 = NetProxy.gameInfo.LockItems.Contains(itemVo1.Id);
        bool b2 = NetProxy.gameInfo.LockItems.Contains(itemVo2.Id);
        if (b1 && !b2)
        {
            return -1;
        }
        else if (!b1 && b2)
        {
            return 1;
        }
        else
        {
            return itemVo1.Id > itemVo2.Id ? -1 : 1;
        }
    }

    /// <summary>
    /// Closes the window through WindowManager by the name "ItemView".
    /// </summary>
    public void Close()
    {
        Singleton<WindowManager>.Instance.CloseWindow("ItemView");
    }
}
