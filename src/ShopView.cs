/*
 * Each time the view is enabled, it fills the shop grid with every on-sale entry from ShopCFG and
 * resizes the scrolled content to fit. It also scrolls back to the start and shows a no-goods text
 * when nothing is on sale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopView : MonoBehaviour
{
    public Text titleTxt;
    public Text nogoodsTxt;
    public RectTransform rectTransform;
    public GameObject shopItemPrefab;
    public ScrollRect scrollRect;
    public Grid itemGrid;
    public List<ShopItem> shopItemList = new List<ShopItem>();

    private void OnEnable()
    {
        titleTxt.text = LanguageManager.GetText("210220");
        UpdateList();
    }

    public void UpdateList()
    {
        int index = 0;
        foreach (var item in ShopCFG.items)
        {
            if (item.Value.OnSale == 0)
            {
                continue;
            }

            // Items are pooled: a new one is instantiated only when on-sale goods outnumber the
            // existing pool.
            if (index >= shopItemList.Count)
            {
                shopItemList.Add(Instantiate(shopItemPrefab, itemGrid.transform).GetComponent<ShopItem>());
            }
            shopItemList[index].gameObject.SetActive(true);
            shopItemList[index].SetData(item.Value);
            index++;
        }
        // Content width is the number of grid columns times column width; for example, 7 items
        // with lineCount 3 give ceil(7/3) = 3 columns.
        rectTransform.sizeDelta = new Vector2(Mathf.CeilToInt(index / (float)itemGrid.lineCount) * itemGrid.width, 1);
        itemGrid.ResetPosition();
        scrollRect.horizontalNormalizedPosition = 0;
        if (index > 0)
        {
            nogoodsTxt.text = string.Empty;
        }
        else
        {
            nogoodsTxt.text = LanguageManager.GetText("210246");
        }
    }

    public void Close()
    {
        Singleton<WindowManager>.Instance.CloseWindow("ShopView");
    }
}
