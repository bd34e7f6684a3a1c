/*
 * Shows one item cell in the ItemView grid. SetData stores the item and picks the look from the
 * player's state: the item icon with a type badge when unlocked, the treasure-map icon when listed
 * in LockItems, or a placeholder otherwise. While enabled, a cell refreshes its equipped marker on
 * UpdateEquip and shows its selection marker on SelectEquip when it holds the chosen item. A tap
 * goes through SelectItem, which marks the cell and passes the item to ItemView.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Google.Protobuf.Collections;
using DG.Tweening;

public class ItemViewItem : MonoBehaviour 
{
    public Image itemIcon;
    public Image itemType;
    public GameObject nullObj;
    public GameObject equiped;
    public GameObject selected;
    public GameObject newObj;
    public ItemView itemView;

    private ItemVo itemVo;

    /// <summary>
    /// Cells hidden by ItemView stop listening, so only visible cells react to these events.
    /// </summary>
    private void OnEnable()
    {
        EventSystem.AddEvent(EventType.UpdateEquip, UpdateData);
        EventSystem.AddEvent(EventType.SelectEquip, SelectItem);
    }

    private void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.UpdateEquip, UpdateData);
        EventSystem.RemoveEvent(EventType.SelectEquip, SelectItem);
    }

    public void SetData(ItemVo vo)
    {
        itemVo = vo;

        // Called after the assignment because UpdateData reads itemVo.
        UpdateData();

        newObj.SetActive(DataManager.newUnlockItems.Contains(itemVo.Id));

        if (NetProxy.gameInfo.UnlockItems.Contains(itemVo.Id))
        {
            nullObj.SetActive(false);
            itemIcon.gameObject.SetActive(true);
            // Sprites arrive through callbacks, so the images may change after SetData returns.
            Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.ItemIcon.ToString(), (Sprite icon) =>
            {
                itemIcon.sprite = icon;
            });

            Singleton<ResourceManager>.Instance.LoadMainIcon2("Icon_itemType_" + itemVo.IconType, (Sprite icon) =>
            {
                itemType.gameObject.SetActive(true);
                itemType.sprite = icon;
            });
        }
        else if (NetProxy.gameInfo.LockItems.Contains(itemVo.Id))
        {
            nullObj.SetActive(false);
            itemType.gameObject.SetActive(false);
            itemIcon.gameObject.SetActive(true);
            Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.TreasureMapIcon, (Sprite icon) =>
            {
                itemIcon.sprite = icon;
            });
        }
        else
        {
            nullObj.SetActive(true);
            itemType.gameObject.SetActive(false);
            itemIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The optional parameter lets this serve both as the UpdateEquip handler and as a direct call.
    /// </summary>
    public void UpdateData(EventData eventData = null)
    {
        if (itemVo != null)
        {
            equiped.SetActive(DataManager.HasEquipItem(itemVo.Id));
        }
    }

    /// <summary>
    /// The tip opens 200 units left of and 40 below the cell.
    /// </summary>
    public void SelectItem()
    {
        if (itemVo != null)
        {
            SelectItemVo(itemVo);
            itemView.SelectItem(itemVo, transform.position + new Vector3(-200, -40, 0));
        }
    }

    /// <summary>
    /// SelectEquip handler; the event data holds the ItemVo that ItemView dispatched.
    /// </summary>
    public void SelectItem(EventData eventData)
    {
        SelectItemVo(eventData.data as ItemVo);
    }

    /// <summary>
    /// On a matching Id, the selected object is moved under this cell at an offset of (51, -57).
    /// Sibling index 1 places it right after the first child.
    /// </summary>
    public void SelectItemVo(ItemVo vo)
    {
        if (itemVo != null && vo.Id == itemVo.Id)
        {
            selected.SetActive(true);
            selected.transform.parent = transform;
            selected.transform.position = transform.position + new Vector3(51, -57, 0) ;
            selected.transform.SetSiblingIndex(1);
        }
    }

    /// <summary>
    /// Hides every visual part, leaving a blank cell; ItemView calls this before filling or reusing
    /// cells.
    /// </summary>
    public void Clear()
    {
        newObj.SetActive(false);
        equiped.SetActive(false);
        nullObj.SetActive(false);
        itemType.gameObject.SetActive(false);
        itemIcon.gameObject.SetActive(false);
    }
}
