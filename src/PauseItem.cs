/*
 * Shows one slot in the pause screen's item grids. How the item appears depends on whether the
 * player owns it as an accessory, holds it as a locked item, or neither. A click hands the item to
 * the parent PauseView and moves the shared selection marker onto this slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseItem : MonoBehaviour
{
    public Image itemIcon;
    public Image itemType;
    public PauseView pauseView;
    public ItemSelect select;

    private ItemVo itemVo;

    public void SetData(uint itemId)
    {
        itemVo = ItemCFG.items[itemId.ToString()];
        if (NetProxy.shortInfo.Accessorys.Contains(itemVo.Id))
        {
            // Owned items show their normal icon and a type badge, and each becomes visible only
            // once its sprite has loaded.
            Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.ItemIcon, (icon) =>
            {
                itemIcon.gameObject.SetActive(true);
                itemIcon.sprite = icon;
            });
            Singleton<ResourceManager>.Instance.LoadMainIcon2("Icon_itemType_" + itemVo.IconType.ToString(), (icon) =>
            {
                itemType.gameObject.SetActive(true);
                itemType.sprite = icon;
            });
        }
        else if (NetProxy.shortInfo.LockItems.Contains(itemVo.Id))
        {
            // Locked items show their treasure-map icon and no type badge.
            Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.TreasureMapIcon, (icon) =>
            {
                itemIcon.sprite = icon;
            });
            itemType.gameObject.SetActive(false);
            itemIcon.gameObject.SetActive(true);
        }
        else
        {
            itemType.gameObject.SetActive(false);
            itemIcon.gameObject.SetActive(false);
        }
    }

    public void SelectItem()
    {
        // itemVo stays null until SetData runs, so an unfilled slot ignores clicks.
        if (itemVo != null)
        {
            // The tip is anchored 50 units above the slot.
            pauseView.SelectItem(itemVo, transform.position + new Vector3(0, 50, 0));
            select.transform.SetParent(transform);
            select.transform.localPosition = Vector3.zero;
            select.gameObject.SetActive(true);
        }
    }
}
