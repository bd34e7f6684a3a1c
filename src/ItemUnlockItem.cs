/*
 * Shows one item being unlocked over time. SetData stores the item and its start time. Update then
 * recomputes the countdown, the progress fill and the remaining diamond cost every frame, and once
 * the item's TimeCost has passed the view switches to a claimable state. Unlock either claims a
 * ready item or offers to finish early for diamonds.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemUnlockItem : MonoBehaviour
{
    public GameObject mainObj;
    public Image itemIcon;
    public Image itemFill;
    public Text itemName;
    public Text itemDesc;
    public Text itemCD;
    public Text selectTxt;
    public Text unlockTxt;
    public Text unlockCost;
    public GameObject costIcon;
    public GameObject canGetEffects;

    private ItemVo itemVo;
    private long startTime;
    private bool canUnlock = false;
    private uint cdTime;
    void Start()
    {
        itemFill.fillAmount = 0;
        canGetEffects.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        canGetEffects.gameObject.SetActive(false);
    }
    void Update()
    {
        UpdateData();
    }

    public void SetData(UnlockItem unlockItem)
    {
        // An ItemId of 0 marks an empty entry and shows the empty look.
        if(unlockItem.ItemId == 0)
        {
            Clear();
            return;
        }
        canUnlock = false;
        canGetEffects.gameObject.SetActive(false);
        startTime = unlockItem.StartTime;
        mainObj.SetActive(true);
        selectTxt.text = string.Empty;
        itemVo = ItemCFG.items[unlockItem.ItemId.ToString()];
        cdTime = itemVo.TimeCost;
        costIcon.gameObject.SetActive(true);
        unlockTxt.text = LanguageManager.GetText("210202");
        itemName.text = LanguageManager.GetText(itemVo.Name.ToString());
        itemDesc.text = LanguageManager.GetText(itemVo.Description.ToString());
        Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.ItemIcon.ToString(), delegate (Sprite icon) {
            itemIcon.sprite = icon;
        });
    }

    void UpdateData()
    {
        if (itemVo != null)
        {
            // The canUnlock flag makes the switch to the ready look happen once instead of on
            // every frame.
            if (TimeUtil.GetTime() > (startTime + cdTime))
            {
                if (!canUnlock)
                {
                    canUnlock = true;
                    itemCD.text = string.Empty;
                    unlockCost.text = string.Empty;
                    itemFill.fillAmount = 1;
                    canGetEffects.gameObject.SetActive(true);
                    costIcon.gameObject.SetActive(false);
                    // Turns literal backslash-n sequences in the localized text into real line
                    // breaks.
                    unlockTxt.text = LanguageManager.GetText("210206").Replace("\\n", "\n");
                }
            }
            else
            {
                // Elapsed time is clamped to the range 0 to cdTime. Example: with cdTime 600 and
                // elapsed 150, fill is 0.25 and 450 is shown as remaining. With TreasureCost 40,
                // the cost is ceil(0.75*40) = 30.
                uint leftTime = TimeUtil.GetTime() > startTime ? (uint)(TimeUtil.GetTime() - startTime) : 0;
                leftTime = (uint)Mathf.Min(leftTime, cdTime);
                itemCD.text = TimeUtil.GetDate(cdTime - leftTime);
                itemFill.fillAmount = (float)leftTime / cdTime;
                unlockCost.text = Mathf.CeilToInt((1-itemFill.fillAmount) * itemVo.TreasureCost).ToString();
            }
        }
    }

    public void Unlock()
    {
        if(canUnlock)
        {
            NetSend.UnlockedItem(itemVo.Id);
            return;
        }
        if (itemVo != null)
        {
            // The cost is fixed when the dialog opens. It is checked against the diamond count
            // again only when the player confirms.
            uint cost = (uint)Mathf.CeilToInt((1 - itemFill.fillAmount) * itemVo.TreasureCost);
            ItemUnlockView.Open(LanguageManager.GetText("210193"), LanguageManager.GetText("210203"), LanguageManager.GetText("210199"), cost, true, delegate () {
                if (cost > DataManager.Diamond)
                {
                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210185"));
                    return;
                }
                NetSend.UnlockedItem(itemVo.Id);
            });
        }
    }

    public void Clear()
    {
        itemVo = null;
        canUnlock = false;
        canGetEffects.gameObject.SetActive(false);
        mainObj.SetActive(false);
        selectTxt.text = LanguageManager.GetText("210201");
    }
}
