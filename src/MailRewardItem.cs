/*
 * Shows one mail attachment: the localized name from the item's config entry, the count as "x"
 * plus the number (for example x3), and the icon once the async load returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailRewardItem : MonoBehaviour {
    public Text itemName;
    public Text itemNum;
    public Image itemIcon;

    public void SetData(ItemInfo itemInfo)
    {
        ItemVo itemvo = ItemCFG.items[itemInfo.ItemId.ToString()];
        itemName.text = LanguageManager.GetText(itemvo.Name.ToString());
        itemNum.text = "x" + itemInfo.ItemNum;

        Singleton<ResourceManager>.Instance.LoadItemIcon(itemvo.ItemIcon, (icon) =>
        {
            itemIcon.sprite = icon;
        });
    }
}
