/*
 * Fills a newspaper panel with a story and a game tip, each picked at random from its config
 * table. Each pick is stored by Id in LocalManager, so reopening the panel shows the same pair. A
 * stored Id of 0 means nothing has been picked yet. Setting the static isNewTip before opening
 * forces one fresh tip.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewspaperView : MonoBehaviour
{
    /// <summary>
    /// UpdateNews reads and then clears this flag, so one request gives exactly one re-roll.
    /// </summary>
    public static bool isNewTip = false;

    public Text date;
    public Text dateStatus;
    public Text title;
    public Text titleSub;
    public Text paper;
    public Text paperSub;
    public Text uid;
    public Image paperIcon;

    private void OnEnable()
    {
        uid.text = "uid:" + NetProxy.userId;
        date.text = LanguageManager.GetText("210231");
        dateStatus.text = LanguageManager.GetText("210232");
        title.text = LanguageManager.GetText("210230");
        titleSub.text = LanguageManager.GetText("210233");
        UpdateNews();
    }

    public void UpdateNews()
    {
        NewspaperVo newspaperVo = null;
        if (LocalManager.Newspaper == 0)
        {
            List<NewspaperVo> randomCFG = NewspaperCFG.items.Values.ToList();
            // Random.Range with int arguments excludes the upper bound, so the index stays within
            // 0 to Count-1.
            newspaperVo = randomCFG[UnityEngine.Random.Range(0, randomCFG.Count)];
            paper.text = LanguageManager.GetText(newspaperVo.Desc);
            LocalManager.Newspaper = (int)newspaperVo.Id;
        }
        else
        {
            // The stored Id is looked up by its string form, so 7 becomes "7".
            newspaperVo = NewspaperCFG.items[LocalManager.Newspaper.ToString()];
            paper.text = LanguageManager.GetText(newspaperVo.Desc);
        }

        if (isNewTip || LocalManager.GameTip == 0)
        {
            List<GameTipVo> randomCFG = GameTipCFG.items.Values.ToList();
            int index = UnityEngine.Random.Range(0, randomCFG.Count);
            GameTipVo gameTipVo = randomCFG[index];
            paperSub.text = LanguageManager.GetText(gameTipVo.Desc);
            LocalManager.GameTip = (int)gameTipVo.Id;
        }
        else
        {
            GameTipVo gameTipVo = GameTipCFG.items[LocalManager.GameTip.ToString()];
            paperSub.text = LanguageManager.GetText(gameTipVo.Desc);
        }
        isNewTip = false;
        // The icon comes from whichever newspaper entry was used above and is set once the
        // asynchronous load finishes.
        Singleton<ResourceManager>.Instance.LoadNewspaperIcon(newspaperVo.Icon, (icon) => {
            paperIcon.sprite = icon;
        });
    }

    public void Close()
    {
        Singleton<WindowManager>.Instance.CloseWindow("NewspaperView");
    }

}
