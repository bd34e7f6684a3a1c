/*
 * Fills and animates the end-of-level result panel. SetParameters takes the result kind from
 * args[0] and puts the reward objects back at their layout positions. It then copies kills,
 * survival time, gold and fencheng from shared game data, loads the accessory and lock item icons,
 * and in single player works out and sends the diamond reward. Close drives a small state held in
 * isReadyIndex: the first call plays ShowAnimation, which flies the rewards into a box. A later
 * Close returns home only after the animation has moved the index to 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class LevelResultDetailView : MonoBehaviour
{

    //显示类
    public Text titleTxt;
    public Text rewardDiamondTxt;
    public Text surviveTimeTxt;
    public Text levelTxt;
    public Text killNumTxt;
    public Text failedTxt;
    public Text lockItemTxt;
    public Text unlockItemTxt;


    //结果类
    public Text rewardDiamondValue;
    public Text surviveTimeValue;
    public Text levelValue;
    public Text killNumValue;
    public Text gainCoinValue;
    public Text gainFenchengValue;
    public Image killHeadIcon;
    public List<Image> lockItems = new List<Image>();
    public List<Image> accessorys = new List<Image>();

    public GameObject winObj;
    public GameObject loseObj;
    public GameObject coinObj;
    public GameObject fenchengObj;
    public GameObject killObj;
    public GameObject blackIdleObj;
    public GameObject blackCloseObj;
    public GameObject blackOpenObj;
    public GameObject blackOpenIdleObj;

    public Grid accessoryGrid;


    LevelResultEnum result;
    /// <summary>
    /// 0 means waiting for the first Close, 1 means ShowAnimation is running and Close is ignored,
    /// and 2 means the animation is done and Close goes home.
    /// </summary>
    int isReadyIndex;
    void OnEnable()
    {
        rewardDiamondTxt.text = LanguageManager.GetText("210239");
        surviveTimeTxt.text = LanguageManager.GetText("210038");
        levelTxt.text = LanguageManager.GetText("210240");
        killNumTxt.text = LanguageManager.GetText("210242");
        failedTxt.text = LanguageManager.GetText("210241");
        lockItemTxt.text = LanguageManager.GetText("210218");
        unlockItemTxt.text = LanguageManager.GetText("210243");
    }

    void SetParameters(object[] args)
    {
        result = (LevelResultEnum)args[0];
        isReadyIndex = 0;

        // ShowAnimation moves these four objects away and hides them, so each showing restores
        // their visibility and fixed local positions before values are filled.
        gainCoinValue.gameObject.SetActive(true);
        gainCoinValue.transform.localPosition = new Vector3(-466.1f, -150.7f, 0);
        gainFenchengValue.gameObject.SetActive(true);
        gainFenchengValue.transform.localPosition = new Vector3(-466.1f, -235.8f, 0);

        coinObj.SetActive(true);
        coinObj.transform.localPosition = new Vector3(-493.7f, -148.6f, 0);
        fenchengObj.SetActive(true);
        fenchengObj.transform.localPosition = new Vector3(-493.7f, -231, 0);

        uint killNum = DataManager.GetShortMonsterDieCount();
        killNumValue.text = killNum.ToString();
        surviveTimeValue.text = TimeUtil.GetDate(GameData.surviveTime);
        gainCoinValue.text = NetProxy.shortInfo.GoldCoin.ToString();
        gainFenchengValue.text = NetProxy.shortInfo.Fencheng.ToString();


        // Hides every icon slot first, so slots from an earlier result don't stay visible when
        // this result has fewer items.
        Clear();
        // Only as many icons as both the data and the slot list allow are shown, and extra items
        // are dropped; index is copied so each async callback sets its own slot and not the last
        // loop value.
        for (int i = 0; i < NetProxy.shortInfo.Accessorys.Count && i < accessorys.Count; i++)
        {
            int index = i;
            accessorys[i].gameObject.SetActive(true);
            Singleton<ResourceManager>.Instance.LoadItemIcon(ItemCFG.items[NetProxy.shortInfo.Accessorys[i].ToString()].ItemIcon, (icon) =>
            {
                accessorys[index].sprite = icon;
            });
        }
        accessoryGrid.ResetPosition();

        for (int i = 0; i < NetProxy.shortInfo.LockItems.Count && i < lockItems.Count; i++)
        {
            int index = i;
            lockItems[i].gameObject.SetActive(true);
            Singleton<ResourceManager>.Instance.LoadItemIcon(ItemCFG.items[NetProxy.shortInfo.LockItems[i].ToString()].TreasureMapIcon, (icon) =>
            {
                lockItems[index].sprite = icon;
            });
        }

        if (!NetProxy.isMultPlayer)
        {
            // Reward = ClearDiamond for the current world and world level × currLevel +
            // floor(kills × parameter 35). For example, ClearDiamond 10, currLevel 3, 7 kills and
            // a parameter of "0.5" give 30 + floor(3.5) = 33.
            uint reward = WorldLevelCFG.items[Singleton<MapManager>.Instance.currWorld + "_" + Singleton<MapManager>.Instance.currWorldLevel].ClearDiamond * Singleton<MapManager>.Instance.currLevel + (uint)Mathf.FloorToInt((float)killNum * float.Parse(ParameterCFG.items["35"].Value));
            rewardDiamondValue.text = reward.ToString();
            // The same value is shown and sent to the server; in multiplayer the panel shows 0 and
            // nothing is sent.
            NetSend.GetRewardDiamond(reward);
        }
        else
        {
            rewardDiamondValue.text = "0";
        }

        // Victory hides the killer section and blanks the level line; any other result shows the
        // killer icon and a level line ending in currLevel-currWorldLevel.
        if (result == LevelResultEnum.Victory)
        {
            killObj.SetActive(false);

            winObj.SetActive(true);
            loseObj.SetActive(false);
            titleTxt.text = LanguageManager.GetText("210032");
            levelValue.text = string.Empty;
            Singleton<AudioManager>.Instance.musicAudioPlayer.Play(AudioCFG.items["1006"].Value, false);
        }
        else
        {
            killObj.SetActive(true);
            winObj.SetActive(false);
            loseObj.SetActive(true);

            titleTxt.text = LanguageManager.GetText("210035");
            levelValue.text = LanguageManager.GetText("210036") + " " + Singleton<MapManager>.Instance.currLevel + "-" + Singleton<MapManager>.Instance.currWorldLevel;
            Singleton<AudioManager>.Instance.musicAudioPlayer.Play(AudioCFG.items["1007"].Value, false);
            // Uses the killer's configured icon when the player has a recorded dead target, and
            // otherwise a default icon from parameter 27.
            Singleton<ResourceManager>.Instance.LoadHeadIcon(GameData.myself.deadTarget != null ? GameData.myself.deadTarget.actorData.cfgVo.KillerIcon : ParameterCFG.items["27"].Value, (icon) =>
            {
                killHeadIcon.sprite = icon;
            });
        }
    }

    /// <summary>
    /// Timeline: idle box for 0.5 s, opening for 0.5 s, then open-idle while rewards fly to the
    /// idle box position, a 1 s wait, closing for 0.5 s, back to idle, one frame, and then
    /// isReadyIndex goes from 1 to 2.
    /// </summary>
    IEnumerator ShowAnimation()
    {
        blackIdleObj.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        blackIdleObj.SetActive(false);
        blackOpenObj.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        blackOpenObj.SetActive(false);
        blackOpenIdleObj.SetActive(true);
        for (int i = 0; i < accessorys.Count; i++)
        {
            var icon = accessorys[i];
            // Start delays step by 0.02 s and repeat every ten icons, so icon 12 waits 0.04 s;
            // icon is a per-iteration local, so each callback hides its own image when its flight
            // ends.
            icon.transform.DOMove(blackIdleObj.transform.position, 0.5f).SetDelay((i % 10) * 0.02f).OnComplete(() =>
            { icon.gameObject.SetActive(false); });
        }

        // Coin and fencheng start after 0.5 s and land at 1.0 s, which the 1 s wait below covers.
        gainCoinValue.transform.DOMove(blackIdleObj.transform.position, 0.5f).SetDelay(0.5f).OnComplete(() =>
        { gainCoinValue.gameObject.SetActive(false); });
        gainFenchengValue.transform.DOMove(blackIdleObj.transform.position, 0.5f).SetDelay(0.5f).OnComplete(() =>
        { gainFenchengValue.gameObject.SetActive(false); });
        coinObj.transform.DOMove(blackIdleObj.transform.position, 0.5f).SetDelay(0.5f).OnComplete(() =>
        { coinObj.gameObject.SetActive(false); });
        fenchengObj.transform.DOMove(blackIdleObj.transform.position, 0.5f).SetDelay(0.5f).OnComplete(() =>
        { fenchengObj.gameObject.SetActive(false); });
        yield return new WaitForSeconds(1);
        blackOpenIdleObj.SetActive(false);
        blackCloseObj.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        blackCloseObj.SetActive(false);
        blackIdleObj.SetActive(true);
        yield return null;
        isReadyIndex++;
    }

    void Clear()
    {
        for (int i = 0; i < lockItems.Count; i++)
        {
            lockItems[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < accessorys.Count; i++)
        {
            accessorys[i].gameObject.SetActive(false);
        }
    }

    public void Close()
    {
        // Calls made while the animation runs (index 1) do nothing.
        if (isReadyIndex == 0)
        {
            isReadyIndex++;
            StartCoroutine(ShowAnimation());
        }
        else if (isReadyIndex == 2)
            Singleton<MapManager>.Instance.EnterHome();
    }
}
