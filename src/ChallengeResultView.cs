/*
 * Shows the end of a challenge run: the time elapsed since survival started, the room name, and
 * either a success title with one row per player or a failure message. SetParameters receives the
 * outcome as a bool in its first argument. Close returns home, but taps are ignored for two
 * seconds after the view is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeResultView : MonoBehaviour {
    public Text titleTxt;
    public Text roomNameTxt;
    public Text challengeTime;
    public Text resultDesc;
    public Grid grid;
    public List<ChallengeResultItem> challengeResultItems;

    private float closeTime;

    void OnEnable() {
        closeTime = Time.time + 2f;
    }

    private void SetParameters(object[] args) {
        bool isSuc = (bool)args[0];
        // Elapsed seconds are truncated by the uint cast.
        challengeTime.text = TimeUtil.GetTime((uint)(Time.time - GameData.surviveStartTime));

        // All rows are hidden first, so a failure shows none and a success shows only as many rows
        // as there are players.
        for(int i = challengeResultItems.Count - 1; i > -1; i--) {
            challengeResultItems[i].gameObject.SetActive(false);
        }
        roomNameTxt.text = LanguageManager.GetText(Singleton<MapManager>.Instance.currSceneVo.ScenceName.ToString()) + "-" + LanguageManager.GetText("210129");
        if(isSuc) {
            titleTxt.text = LanguageManager.GetText("210127");
            resultDesc.text = string.Empty;
            int i = 0;
            // Rows are filled in the dictionary's enumeration order.
            foreach(var value in NetProxy.actorDatas) {
                challengeResultItems[i].gameObject.SetActive(true);
                challengeResultItems[i++].SetData(value.Value);
            }
            grid.ResetPosition();

            SkillManager.ShowEffect(grid.transform.position, "UI_UnlockRole", 2f);
        }
        else {
            titleTxt.text = LanguageManager.GetText("210128");
            resultDesc.text = LanguageManager.GetText("210130");
        }
    }

    public void Close() {
        if(Time.time > closeTime) {
            Singleton<MapManager>.Instance.EnterHome();
            Singleton<WindowManager>.Instance.CloseWindow("ChallengeResultView");
        }
    }
}
