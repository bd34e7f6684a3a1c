using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD (window "MainUI"): money, owned elements, the carried item, world keys, the mail badge, toasts, the
/// action button for what the player stands by, the pause button, and the death view when the local player
/// dies.
/// </summary>
public class MainUI : Singleton<MainUI>
{
    public GameObject TopLeft;
    public GameObject TopRight;
    public GameObject attackJoystick;
    // The HUD panel under the window, hidden while HideUI asks.
    public GameObject main;
    public GameObject actionBtn;
    public GameObject msg;
    public Text msgTxt;
    public Text coinTxt;
    public Text fenchengTxt;
    public Text diamondTxt;
    public Text levelTxt;
    public Text keyTxt;
    public GameObject mailTip;
    // The owned elements' icons, and in their place while the player is a ghost, its two skills.
    public GameObject elements;
    public List<Image> elementIcons = new List<Image>();
    public GameObject ghostSkills;
    public Image ghostSkill1;
    public Image ghostSkill2;
    public Image itemIcon;
    public Text itemNum;
    public Image itemCD;
    public GameObject autoMagicObj;
    public GameObject autoJoysticObj;
    // The element tip that an element drop shows while the hero stands near it.
    public ElementTip elementTip;

    // NpcEventType → the window the NPC opens.
    private static readonly string[] npcWindows = { null, WindowKey.PlayerView, WindowKey.PlayerView, WindowKey.ItemView,
        WindowKey.MonsterView, WindowKey.MultRoomView, WindowKey.BoardCastView, WindowKey.ShopView, WindowKey.MailView, WindowKey.NewspaperView };

    private object[] action;
    private float msgTime;
    private uint cdItemId;
    private bool wasDead;

    void OnEnable()
    {
        EventSystem.AddEvent(EventType.ActionEvent, OnActionEvent);
        EventSystem.AddEvent(EventType.ShowMsg, OnShowMsg);
        EventSystem.AddEvent(EventType.HideUI, OnHideUI);
        EventSystem.AddEvent(EventType.UpdateMoney, OnUpdateMoney);
        EventSystem.AddEvent(EventType.UpdateElement, OnUpdateElement);
        EventSystem.AddEvent(EventType.UpdateCarryItem, OnUpdateCarryItem);
        EventSystem.AddEvent(EventType.UpdateUseItemCD, OnUpdateUseItemCD);
        EventSystem.AddEvent(EventType.UseMagic, OnUseMagic);
        EventSystem.AddEvent(EventType.EnterRoom, OnEnterLevel);
        EventSystem.AddEvent(EventType.EnterLevel, OnEnterLevel);
        EventSystem.AddEvent(EventType.SwitchAutoMagic, OnSwitchAuto);
        EventSystem.AddEvent(EventType.SwitchAutoJoystic, OnSwitchAuto);
        EventSystem.AddEvent(EventType.UpdateWorldKey, OnUpdateWorldKey);
        EventSystem.AddEvent(EventType.Net_GetNewMail, OnGetNewMail);

        action = null;
        actionBtn.SetActive(false);
        msg.SetActive(false);
        // The tutorial gives the attack stick back itself once the first element is picked up.
        attackJoystick.SetActive(!NetProxy.gameInfo.IsGuide);
        OnUpdateMoney(null);
        OnUpdateElement(null);
        OnUpdateCarryItem(null);
        OnEnterLevel(null);
        OnSwitchAuto(null);
        OnUpdateWorldKey(null);
        OnGetNewMail(null);
    }

    void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.ActionEvent, OnActionEvent);
        EventSystem.RemoveEvent(EventType.ShowMsg, OnShowMsg);
        EventSystem.RemoveEvent(EventType.HideUI, OnHideUI);
        EventSystem.RemoveEvent(EventType.UpdateMoney, OnUpdateMoney);
        EventSystem.RemoveEvent(EventType.UpdateElement, OnUpdateElement);
        EventSystem.RemoveEvent(EventType.UpdateCarryItem, OnUpdateCarryItem);
        EventSystem.RemoveEvent(EventType.UpdateUseItemCD, OnUpdateUseItemCD);
        EventSystem.RemoveEvent(EventType.UseMagic, OnUseMagic);
        EventSystem.RemoveEvent(EventType.EnterRoom, OnEnterLevel);
        EventSystem.RemoveEvent(EventType.EnterLevel, OnEnterLevel);
        EventSystem.RemoveEvent(EventType.SwitchAutoMagic, OnSwitchAuto);
        EventSystem.RemoveEvent(EventType.SwitchAutoJoystic, OnSwitchAuto);
        EventSystem.RemoveEvent(EventType.UpdateWorldKey, OnUpdateWorldKey);
        EventSystem.RemoveEvent(EventType.Net_GetNewMail, OnGetNewMail);
    }

    void Update()
    {
        // The local player's death opens the death view once per death.
        bool dead = GameData.myself != null && GameData.myself.isDead;
        if (dead && !wasDead)
        {
            Singleton<WindowManager>.Instance.OpenWindow(Singleton<MapManager>.Instance.sceneType == SceneType.Arena ? WindowKey.ArenaDeathView : WindowKey.LevelResultView);
        }
        wasDead = dead;

        if (msg.activeSelf && Time.unscaledTime > msgTime)
        {
            msg.SetActive(false);
        }
        float cdEnd;
        float cdLength = cdItemId == 0 ? 0 : ItemCFG.items[cdItemId.ToString()].ColdDown;
        itemCD.fillAmount = cdLength > 0 && ItemUtil.itemCD.TryGetValue(cdItemId, out cdEnd) ? Mathf.Clamp01((cdEnd - Time.time) / cdLength) : 0;
        // The ghost's skill icon fills back over its half-second cooldown.
        ghostSkill1.fillAmount = Mathf.Min(1, ghostSkill1.fillAmount + Time.deltaTime * 2);
    }

    /// <summary>
    /// The payload is an object[] led by the SceneEventType, or a bare SceneEventType.None when an item
    /// gives the action up; the action waits for the action button.
    /// </summary>
    public void OnActionEvent(EventData data)
    {
        object[] vs = data.data as object[];
        action = vs != null && (SceneEventType)vs[0] != SceneEventType.None ? vs : null;
        actionBtn.SetActive(action != null);
    }

    /// <summary>
    /// The action button.
    /// </summary>
    public void DoAction()
    {
        if (action == null) return;
        switch ((SceneEventType)action[0])
        {
            case SceneEventType.NpcEvent:
                string key = npcWindows[(uint)action[2]];
                if (key == WindowKey.PlayerView)
                {
                    Singleton<WindowManager>.Instance.OpenWindow(key, action[3] as string);
                }
                else if (key != null)
                {
                    Singleton<WindowManager>.Instance.OpenWindow(key);
                }
                break;
            case SceneEventType.EnterMap:
                Singleton<MapManager>.Instance.Enter((uint)LevelType.Battle);
                break;
            case SceneEventType.AltarEvent:
                BuyAltar(action[1] as AltarItem);
                break;
            case SceneEventType.BlackShopBuy:
                BlackMarketItem item = action[1] as BlackMarketItem;
                if (NetProxy.shortInfo.GoldCoin < item.itemVo.Price)
                {
                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210185"));
                    return;
                }
                DataManager.ReduceGoldCoin(item.itemVo.Price);
                ItemUtil.GetItem(item.itemVo, item.itemNum);
                Destroy(item.gameObject);
                break;
            case SceneEventType.PickJingHua:
                NetSend.GetLevelRewardDiamond();
                (action[1] as Essence).GetDiamond();
                break;
            case SceneEventType.WorldKey:
                (action[1] as WorldKey).OpenWorld();
                break;
        }
    }

    /// <summary>
    /// An owned element goes up one level in its first type that can (then AltarSuccessView shows it); any
    /// other element is added. Paid in gold, the money a run collects; the altar is then used up.
    /// </summary>
    private void BuyAltar(AltarItem altar)
    {
        if (NetProxy.shortInfo.GoldCoin < altar.costMoney)
        {
            EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210185"));
            return;
        }
        uint element = altar.itemVo.SubType;
        if (GameData.myData.elements.Contains(element))
        {
            uint type = 1;
            while (type < 4 && DataManager.GetElementLevel(element, type) > 0 && !ElementLevelCFG.items.ContainsKey(element + "_" + type + "_" + (DataManager.GetElementLevel(element, type) + 1)))
            {
                type++;
            }
            if (type == 4) return;
            DataManager.ReduceGoldCoin(altar.costMoney);
            DataManager.SetElementLevel(element, type, DataManager.GetElementLevel(element, type) + 1);
            Singleton<WindowManager>.Instance.OpenWindow(WindowKey.AltarSuccessView, element, type);
        }
        else
        {
            DataManager.ReduceGoldCoin(altar.costMoney);
            GameData.myData.elements.Add(element);
            DataManager.SetElements(GameData.myData.elements);
            EventSystem.DispatchEvent(EventType.UpdateElement);
        }
        altar.GetComponentInParent<Altar>().gameObject.SetActive(false);
    }

    /// <summary>
    /// The pause button.
    /// </summary>
    public void Pause()
    {
        Singleton<WindowManager>.Instance.OpenWindow(WindowKey.PauseView);
    }

    /// <summary>
    /// An element button (slot 0..2): the owned element shown there joins the combo being built.
    /// </summary>
    public void SelectElement(int index)
    {
        GameData.myself.GetComponent<PlayerInput>().SelectElement(GameData.myData.elements[index]);
    }

    /// <summary>
    /// The carried-item button: uses one, unless none is carried, it is cooling down or the use is refused.
    /// </summary>
    public void UseItem()
    {
        uint id = NetProxy.shortInfo.ItemId;
        float cdEnd;
        if (id == 0 || (ItemUtil.itemCD.TryGetValue(id, out cdEnd) && cdEnd > Time.time) || !ItemUtil.UseItem(id)) return;
        ItemUtil.itemCD[id] = Time.time + ItemCFG.items[id.ToString()].ColdDown;
        NetProxy.shortInfo.ItemNum--;
        if (NetProxy.shortInfo.ItemNum == 0)
        {
            DataManager.ClearItem();
        }
        EventSystem.DispatchEvent(EventType.UpdateCarryItem);
    }

    /// <summary>
    /// Letting go of the carried-item button releases the skill the item cast, as letting go of the attack stick
    /// releases a combo's (Skill_Place_Mine lays its mines then).
    /// </summary>
    public void ReleaseItem()
    {
        if (GameData.myself != null && GameData.myself.magicBase != null && !GameData.myself.attackStatus)
        {
            NetSend.ClearMagic(GameData.myself.uid);
        }
    }

    public void OnShowMsg(EventData data)
    {
        msgTxt.text = data.data as string;
        msg.SetActive(true);
        msgTime = Time.unscaledTime + 2f;
    }

    public void OnHideUI(EventData data)
    {
        main.SetActive(!(bool)data.data);
    }

    public void OnUpdateMoney(EventData data)
    {
        coinTxt.text = NetProxy.shortInfo.GoldCoin.ToString();
        fenchengTxt.text = NetProxy.shortInfo.Fencheng.ToString();
        diamondTxt.text = DataManager.Diamond.ToString();
    }

    public void OnUpdateElement(EventData data)
    {
        List<uint> owned = GameData.myData.elements;
        for (int i = 0; i < elementIcons.Count; i++)
        {
            Image icon = elementIcons[i];
            icon.gameObject.SetActive(i < owned.Count);
            if (i < owned.Count)
            {
                Singleton<ResourceManager>.Instance.LoadMainIcon("btn_spell_" + owned[i], s => icon.sprite = s);
            }
        }
    }

    public void OnUpdateCarryItem(EventData data)
    {
        uint id = NetProxy.shortInfo.ItemId;
        itemIcon.gameObject.SetActive(id != 0);
        itemNum.text = id != 0 ? NetProxy.shortInfo.ItemNum.ToString() : string.Empty;
        if (id != 0)
        {
            Singleton<ResourceManager>.Instance.LoadItemIcon(ItemCFG.items[id.ToString()].ItemIcon, s => itemIcon.sprite = s);
        }
    }

    /// <summary>
    /// The cooldown of the item used last shows on its button (Update).
    /// </summary>
    public void OnUpdateUseItemCD(EventData data)
    {
        cdItemId = NetProxy.shortInfo.ItemId != 0 ? NetProxy.shortInfo.ItemId : cdItemId;
    }

    public void OnUseMagic(EventData data)
    {
        ghostSkill1.fillAmount = 0;
    }

    /// <summary>
    /// The level shown in levels and boss fights, as "level-worldLevel".
    /// </summary>
    public void OnEnterLevel(EventData data)
    {
        MapManager map = Singleton<MapManager>.Instance;
        levelTxt.gameObject.SetActive(map.sceneType == SceneType.Level || map.sceneType == SceneType.Boss);
        levelTxt.text = map.currLevel + "-" + map.currWorldLevel;
    }

    public void OnSwitchAuto(EventData data)
    {
        autoMagicObj.SetActive(LocalManager.isAutoMagic);
        autoJoysticObj.SetActive(LocalManager.isAutoJoystic);
    }

    public void OnUpdateWorldKey(EventData data)
    {
        keyTxt.text = NetProxy.gameInfo.WorldKeys.Count.ToString();
    }

    public void OnGetNewMail(EventData data)
    {
        mailTip.SetActive(NetProxy.mailList.Any(o => !o.IsRead));
    }

    /// <summary>
    /// A ghost casts with its own two skills (skill icon names) in place of the elements.
    /// </summary>
    public void GhostHideIcon(string skill1, string skill2)
    {
        elements.SetActive(false);
        ghostSkills.SetActive(true);
        Singleton<ResourceManager>.Instance.LoadMainIcon(skill1, s => ghostSkill1.sprite = s);
        Singleton<ResourceManager>.Instance.LoadMainIcon(skill2, s => ghostSkill2.sprite = s);
    }

    public void GhostOverShowIcon()
    {
        elements.SetActive(true);
        ghostSkills.SetActive(false);
    }
}
