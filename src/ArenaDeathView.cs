/*
 * Shows the arena death panel, which offers a reward for reviving and then runs a countdown before
 * the revive. On enable, UpdateData clears carried items and fills the first sub-view with two
 * choices. One is a random owned element that still has an upgradable slot; the other is a random
 * item from a configured list. SelectElement raises that slot's level by one and SelectItem grants
 * the item; both then call Relife, which switches to the second sub-view and starts the timer.
 * Update counts the timer down each frame. When it runs out, Update sends the revive request for
 * the stored death position and closes the window.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ArenaDeathView : MonoBehaviour {
    public GameObject subView1;
    public GameObject subView2;
    public Text title;
    public Text titleDesc;
    public Image elementIcon;
    public Image elementType1;
    public Image elementType2;
    public Image elementType3;
    public Button elementButton;
    public Text elementStrenTitle;
    public Text elementStrenName;
    public Text elementStrenDesc;

    public Image itemIcon;
    public Text itemStrenTitle;
    public Text itemName;
    public Text itemDesc;

    public Text relifeTxt;

    public Text relifeTitle;
    public Text timer;
    public Image cdImage;

    //元素信息
    private uint element;
    /// <summary>
    /// Slot (1 to 3) of the chosen element whose next level is offered; 0 means no owned element
    /// had an upgradable slot.
    /// </summary>
    private uint elementType;

    //道具信息
    private ItemVo itemVo;

    //是否复活
    private bool isRelife = false;

    //可以复活时刻
    private float relifeTime;

    //总用时间
    private float totalTime;

    void Awake() {
        // Countdown length in seconds, read once from parameter entry "34"; it is also the
        // denominator of the cooldown fill.
        totalTime = float.Parse(ParameterCFG.items["34"].Value);
    }

    // Use this for initialization
    void OnEnable() {
        UpdateData();
        isRelife = false;
        subView1.SetActive(true);
        subView2.SetActive(false);

        title.text = LanguageManager.GetText("210133");
        titleDesc.text = LanguageManager.GetText("210134");
        relifeTitle.text = LanguageManager.GetText("210135");
        elementStrenTitle.text = LanguageManager.GetText("210138");
        itemStrenTitle.text = LanguageManager.GetText("210139");
        relifeTxt.text = LanguageManager.GetText("210137");
    }

    void Update() {
        if(isRelife) {
            if(relifeTime > Time.time) {
                // Example: with totalTime 5 and 3.4 s left, the fill is 0.68 and the timer shows 3
                // s, because the uint cast truncates.
                timer.text = TimeUtil.GetTime((uint)(relifeTime - Time.time));
                cdImage.fillAmount = (relifeTime - Time.time) / totalTime;
            }
            else {
                isRelife = false;
                // Runs once, because isRelife is cleared first and later frames skip the branch
                // until Relife is called again.
                NetSend.Revive(NetProxy.userId, GameData.myself.diePos);
                Singleton<WindowManager>.Instance.CloseWindow("ArenaDeathView");
            }
        }
    }

    //初始化数据
    public void UpdateData() {
        //清除道具
        DataManager.ClearItem();
        EventSystem.DispatchEvent(EventType.UpdateCarryItem, null);

        // Works on a copy, so removing elements that were tried leaves the player's own list
        // unchanged.
        List<uint> elementList = new List<uint>(GameData.myData.elements);
        do {
            int random = Random.Range(0, elementList.Count);
            element = elementList[random];
            elementType = 0;
            for(uint i = 1; i < 4; i++) {
                uint level = DataManager.GetElementLevel(element, i);
                // A slot qualifies when it is still at level 0 or the config has a next-level
                // entry keyed element_slot_level; e.g. element 5, slot 2 at level 3 needs key
                // "5_2_4".
                if(level == 0 || ElementLevelCFG.items.ContainsKey(element + "_" + i + "_" + (level + 1))) {
                    elementType = i;
                    break;
                }
            }
            elementList.RemoveAt(random);
        }
        while(elementList.Count > 0 && elementType == 0);

        if(elementType > 0) {
            uint type1Level = DataManager.GetElementLevel(element, 1);
            uint type2Level = DataManager.GetElementLevel(element, 2);
            uint type3Level = DataManager.GetElementLevel(element, 3);
            // Each bar grows by 0.1111 per level from its own offset; slot 1 at level 2 fills
            // 0.410 + 0.2222 = 0.6322.
            elementType1.fillAmount = 0.410f + type1Level * 0.1111f;
            elementType2.fillAmount = 0.085f + type2Level * 0.1111f;
            elementType3.fillAmount = 0.250f + type3Level * 0.1111f;

            elementStrenName.text = LanguageManager.GetText((210110 + elementType).ToString());
            ElementLevelVo elementVo = ElementLevelCFG.items[element + "_" + elementType + "_" + (DataManager.GetElementLevel(element, elementType) + 1)];
            elementStrenDesc.text = LanguageManager.GetText(elementVo.Desc);

            Singleton<ResourceManager>.Instance.LoadMainIcon("btn_spell_" + element, image => {
                elementIcon.sprite = image;
                elementIcon.gameObject.SetActive(true);
            });
            elementButton.enabled = true;
        }
        else {
            // Without an upgradable element the button is disabled, so SelectElement cannot be
            // triggered from it.
            elementButton.enabled = false;
            elementStrenDesc.text = string.Empty;
            elementStrenName.text = LanguageManager.GetText("210136");
            elementIcon.gameObject.SetActive(false);
        }

        // Entry "33" holds '|'-separated item ids, and one is drawn uniformly.
        string[] itemIds = ParameterCFG.items["33"].Value.Split('|');
        itemVo = ItemCFG.items[itemIds[Random.Range(0, itemIds.Length)]];
        itemName.text = LanguageManager.GetText(itemVo.Name.ToString());
        itemDesc.text = LanguageManager.GetText(itemVo.Description.ToString());

        Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.ItemIcon, image => {
            itemIcon.sprite = image;
        });
    }

    //选择元素
    public void SelectElement() {
        if(elementType > 0) {
            DataManager.SetElementLevel(element, elementType, DataManager.GetElementLevel(element, elementType) + 1);
            EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210047"));
        }
        Relife();
    }

    //选择道具
    public void SelectItem() {
        ItemUtil.GetItem(itemVo, 1);
        Relife();
    }

    //复活
    public void Relife() {
        isRelife = true;
        // The end is stored as absolute game time so Update can compare it directly with
        // Time.time.
        relifeTime = Time.time + totalTime;
        subView1.SetActive(false);
        subView2.SetActive(true);
    }
}
