/*
 * Shows one shop entry. SetData displays the item's name, quantity, price and cost icon from a
 * ShopVo. Buy opens a confirmation dialog whose callback decides whether to send the purchase.
 * Confirming a CostType 1 entry only shows a message and never sends BuyItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public Image itemIcon;
    public Image itemCostIcon;
    public Text itemName;
    public Text itemNum;
    public Text itemPrice;

    private ShopVo currShopVo;
    private ItemVo itemVo;

    public void SetData(ShopVo shopVo)
    {
        currShopVo = shopVo;
        itemVo = ItemCFG.items[shopVo.ItemId.ToString()];
        itemName.text = LanguageManager.GetText(itemVo.Name.ToString());
        // A quantity of 1 is left blank, while larger amounts are shown, such as "5".
        itemNum.text = shopVo.Num == 1 ? string.Empty : shopVo.Num.ToString();
        itemPrice.text = shopVo.Price.ToString();

        Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.ItemIcon, (icon) =>
        {
            itemIcon.sprite = icon;
        });
        // Cost types other than 1 and 2 keep whatever sprite the cost icon already had.
        if (currShopVo.CostType == 1)
        {
            Singleton<ResourceManager>.Instance.LoadMainIcon("Icon_RMB", (icon) =>
            {
                itemCostIcon.sprite = icon;
            });
        }
        else if (currShopVo.CostType == 2)
        {
            Singleton<ResourceManager>.Instance.LoadMainIcon("Icon_Diamond", (icon) =>
            {
                itemCostIcon.sprite = icon;
            });
        }
    }

    public void Buy()
    {
        // Cost types other than 1 use the name of item "1" as the currency word in the prompt.
        string currText = currShopVo.CostType == 1 ? LanguageManager.GetText("210223") : LanguageManager.GetText(ItemCFG.items["1"].Name.ToString());
        // The prompt fills three placeholders: the price, the currency word, and the item name
        // followed by "x" and the quantity, such as "<name>x5".
        MakeSureView.Open(string.Format(LanguageManager.GetText("210222"), currShopVo.Price, currText, LanguageManager.GetText(itemVo.Name.ToString()) + "x" + currShopVo.Num), () =>
        {
            if (currShopVo.CostType == 1)
            {
                EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210023"));
            }
            else
            {
                // The balance is checked when the player confirms, not when the dialog opens.
                if (currShopVo.Price > DataManager.Diamond)
                {
                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210185"));
                }
                else
                {
                    NetSend.BuyItem(currShopVo.ShopId);
                }
            }
        });
    }

}
