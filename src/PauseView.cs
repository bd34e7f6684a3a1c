/*
 * Runs the pause menu. On enable it freezes game time outside multiplayer, lists the skills the
 * player's owned elements can form, fills the accessory and locked-item grids, and writes every
 * label in the current language. Disabling restores time scale 1. The toggle handlers flip
 * settings stored in LocalManager and mirror them on indicator objects. PauseItem slots call back
 * into SelectItem to show the item tip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseView : MonoBehaviour
{
    public List<PauseSkill> pauseSkills = new List<PauseSkill>();
    public List<PauseItem> pauseItems = new List<PauseItem>();
    public List<PauseItem> pauseTreasureMaps = new List<PauseItem>();
    public GameObject subView1;
    public GameObject subView2;
    public Text helpTxt;
    public Text retreatTxt;
    public Text languageTxt;
    public Toggle soundToggle;
    public Toggle keyBoardTog;
    public Toggle autoMagicToggle;
    public Toggle autoJoysticToggle;
    public GameObject soundObj;
    public GameObject keyBoardObj;
    public GameObject autoMagicObj;
    public GameObject autoJoysticObj;
    public Text levelTxt;
    public Text skillTxt;
    public Text accesTxt;
    public Text treasureTxt;
    public Scrollbar scrollbar;
    public Scrollbar scrollbarTreasure;
    public Grid skillGrid;
    public GameObject itemGrid;
    public GameObject itemGridTreasure;
    public GameObject itemPrefab;

    public Text titleTxt;
    public Text moveUpTxt;
    public Text moveLeftTxt;
    public Text moveRightTxt;
    public Text moveDownTxt;
    public Text element1Txt;
    public Text element2Txt;
    public Text element3Txt;
    public Text useItemTxt;
    public Text aimTxt;
    public Text castTxt;
    public Text interactTxt;
    public Text menuReturnTxt;
    public Text autoCastTxt;
    public Text mouseLeftTxt;

    public ItemTip itemTip;

    public Toggle autoCastTog;

    /// <summary>
    /// These flags stay false while Awake seeds the toggles. Setting isOn fires the toggles' change
    /// events, and the flags keep those calls from flipping the stored settings.
    /// </summary>
    private bool initSound = false;
    private bool initAutoMagic = false;
    private bool initAutoJoystic = false;
    private ItemVo itemVo;

    /// <summary>
    /// Counts language-button presses toward opening GMView.
    /// </summary>
    private uint count = 0;

    private void Awake()
    {
        keyBoardTog.gameObject.SetActive(false);
        autoMagicToggle.gameObject.SetActive(true);
        soundToggle.isOn = LocalManager.isSound;
        autoCastTog.isOn = LocalManager.isAutoMagic;
        autoMagicToggle.isOn = LocalManager.isAutoMagic;
        autoJoysticToggle.isOn = LocalManager.isAutoJoystic;
        soundObj.SetActive(soundToggle.isOn);
        autoMagicObj.SetActive(autoMagicToggle.isOn);
        autoJoysticObj.SetActive(autoJoysticToggle.isOn);
        initSound = true;
        initAutoMagic = true;
        initAutoJoystic = true;
        gameObject.SetActive(true);

    }

    void OnApplicationPause(bool pause)
    {
        // The listener is only touched while sound is on, so resuming the app does not unmute
        // audio the player switched off.
        if (LocalManager.isSound) AudioListener.pause = pause;//按下home键将会调用OnApplicationPause方法
    }

    private void OnEnable()
    {
        // Multiplayer games keep running while the menu is open. OnDisable sets the scale back to
        // 1 in every case.
        if (!NetProxy.isMultPlayer) Time.timeScale = 0;
        UpateData();
        // Each opening starts on the first sub-view with the keyboard toggle off.
        keyBoardTog.isOn = false;
        subView1.SetActive(true);
        subView2.SetActive(false);
        UpdateLanguage();
    }

    private void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void OpenHelp()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
    }

    private void UpateData()
    {
        List<SkillVo> skillList = new List<SkillVo>();
        // A skill is listed only when it is switched on, has ComboType 2 or higher, belongs to the
        // player's cfgId, and every element in its Command is owned. For example, Command "1,3"
        // needs both elements 1 and 3.
        foreach (SkillVo skillVo in SkillCFG.items)
        {
            if (skillVo.Switch == 0) continue;
            if (skillVo.ComboType < 2) continue;
            if (skillVo.Career != GameData.myData.cfgId) continue;
            string[] elementList = skillVo.Command.Split(',');
            bool isComplay = true;
            for (int i = 0; i < elementList.Length; i++)
            {
                if (!GameData.myData.elements.Contains(uint.Parse(elementList[i])))
                {
                    isComplay = false;
                    break;
                }
            }
            if (isComplay) skillList.Add(skillVo);
        }
        // Only as many matches as there are pauseSkills cards are shown.
        for (int i = 0; i < pauseSkills.Count; i++)
        {
            if (i >= skillList.Count)
            {
                pauseSkills[i].gameObject.SetActive(false);
            }
            else
            {
                pauseSkills[i].gameObject.SetActive(true);
                pauseSkills[i].SetData(skillList[i]);
            }
        }
        skillGrid.ResetPosition();

        // 道具界面
        List<uint> achivedItemList = new List<uint>(NetProxy.shortInfo.Accessorys);
        // The slot list works as a pool. All slots are hidden, reused in order, and new prefabs
        // are instantiated only when the list runs out, so 3 slots and 5 accessories create 2
        // more. Slots are never destroyed.
        for (int i = 0; i < pauseItems.Count; i++)
        {
            pauseItems[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < achivedItemList.Count; i++)
        {
            if (i >= pauseItems.Count)
            {
                pauseItems.Add(Instantiate(itemPrefab, itemGrid.transform).GetComponent<PauseItem>());
            }
            pauseItems[i].gameObject.SetActive(true);
            pauseItems[i].SetData(achivedItemList[i]);
        }
        // The scrollbar is reset to value 1 each time the grid refills.
        scrollbar.value = 1;

        // 特殊道具
        List<uint> unachivedItemList = new List<uint>(NetProxy.shortInfo.LockItems);
        // Locked items use the same pooling in their own grid.
        for (int i = 0; i < pauseTreasureMaps.Count; i++)
        {
            pauseTreasureMaps[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < unachivedItemList.Count; i++)
        {
            if (i >= pauseTreasureMaps.Count)
            {
                pauseTreasureMaps.Add(Instantiate(itemPrefab, itemGridTreasure.transform).GetComponent<PauseItem>());
            }
            pauseTreasureMaps[i].gameObject.SetActive(true);
            pauseTreasureMaps[i].SetData(unachivedItemList[i]);
        }
        scrollbarTreasure.value = 1;
    }

    public void OnSoundHandle()
    {
        if (initSound)
        {
            // The handler flips the stored value instead of reading the toggle, so it relies on
            // Awake having put the two in step.
            LocalManager.isSound = !LocalManager.isSound;
            // Pausing the listener mutes all audio while sound is off.
            AudioListener.pause = !LocalManager.isSound;
            Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
            soundObj.SetActive(soundToggle.isOn);
        }
    }

    public void OnAutoMagicHandle()
    {
        if (initAutoMagic)
        {
            LocalManager.isAutoMagic = !LocalManager.isAutoMagic;
            Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
            // Listeners of SwitchAutoMagic see the already flipped value in LocalManager.
            EventSystem.DispatchEvent(EventType.SwitchAutoMagic);
            autoMagicObj.SetActive(autoMagicToggle.isOn);
        }
    }

    public void OnAutoJoysticHandle()
    {
        if (initAutoJoystic)
        {
            LocalManager.isAutoJoystic = !LocalManager.isAutoJoystic;
            Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
            EventSystem.DispatchEvent(EventType.SwitchAutoJoystic);
            autoJoysticObj.SetActive(autoJoysticToggle.isOn);
        }
    }

    public void OnChangeLanguage()
    {
        // The check runs before the increment. The 22nd press opens GMView and leaves count at 1,
        // so later openings come every 21 presses. Every press still switches the language.
        if (count > 20)
        {
            Singleton<WindowManager>.Instance.OpenWindow("GMView");
            count = 0;
        }
        count++;

        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        LanguageManager.ChangeLanguage();
        UpdateLanguage();
    }

    public void OnChangeKeyBorad()
    {
        // While the toggle is on, subView2 and keyBoardObj are shown; otherwise subView1 is shown.
        if (keyBoardTog.isOn)
        {
            subView1.SetActive(false);
            subView2.SetActive(true);
        }
        else
        {
            subView1.SetActive(true);
            subView2.SetActive(false);
        }
        keyBoardObj.SetActive(keyBoardTog.isOn);
    }

    private void UpdateLanguage()
    {
        // Home, Challenge and Arena scenes show a fixed label. Other scenes show the level as
        // currLevel-currWorldLevel, for example "<label> 3-2".
        if (Singleton<MapManager>.Instance.sceneType == SceneType.Home
            || Singleton<MapManager>.Instance.sceneType == SceneType.Challenge
            || Singleton<MapManager>.Instance.sceneType == SceneType.Arena)
        {
            levelTxt.text = LanguageManager.GetText("210051");
        }
        else
        {
            levelTxt.text = LanguageManager.GetText("210036") + " " + Singleton<MapManager>.Instance.currLevel + "-" + Singleton<MapManager>.Instance.currWorldLevel;
        }
        
        helpTxt.text = LanguageManager.GetText("210081");
        skillTxt.text = LanguageManager.GetText("210041");
        accesTxt.text = LanguageManager.GetText("210056");
        treasureTxt.text = LanguageManager.GetText("210218");
        retreatTxt.text = LanguageManager.GetText("210057");
        // The key is 9000001 plus the language enum value, so value 2 gives "9000003".
        languageTxt.text = LanguageManager.GetText((9000001 + (int)LanguageManager.language).ToString());

        titleTxt.text = LanguageManager.GetText("210145");
        moveUpTxt.text = LanguageManager.GetText("210146");
        moveLeftTxt.text = LanguageManager.GetText("210148");
        moveRightTxt.text = LanguageManager.GetText("210149");
        moveDownTxt.text = LanguageManager.GetText("210147");
        element1Txt.text = LanguageManager.GetText("210150");
        element2Txt.text = LanguageManager.GetText("210151");
        element3Txt.text = LanguageManager.GetText("210152");
        useItemTxt.text = LanguageManager.GetText("210153");
        aimTxt.text = LanguageManager.GetText("210154");
        castTxt.text = LanguageManager.GetText("210155");
        interactTxt.text = LanguageManager.GetText("210156");
        menuReturnTxt.text = LanguageManager.GetText("210157");
        mouseLeftTxt.text = LanguageManager.GetText("210161");
        autoCastTxt.text = LanguageManager.GetText("210165");
    }

    public void Close()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2002"].Value);
        Singleton<WindowManager>.Instance.CloseWindow("PauseView");
    }

    public void EnterHome()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2002"].Value);
        // In the home scene this only closes the menu; elsewhere MapManager.EnterHome performs the
        // move.
        if (Singleton<MapManager>.Instance.sceneType == SceneType.Home)
        {
            Singleton<WindowManager>.Instance.CloseWindow("PauseView");
        }
        else
        {
            Singleton<MapManager>.Instance.EnterHome();
        }
    }

    /// <summary>
    /// Stores the chosen item and shows its tip at the position the slot passed in.
    /// </summary>
    public void SelectItem(ItemVo vo, Vector3 position)
    {
        itemVo = vo;
        itemTip.Show(vo, position);
    }
}
