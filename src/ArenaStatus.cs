/*
 * Shows the arena match timer and, near and after the end, a large countdown line. OnEnable fixes
 * the end time from the scene's second parameter, and Update refreshes the display every eighth
 * frame. When time runs out, the host sends the arena-over message once, guarded by the static
 * isResult flag that OnEnable resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaStatus : MonoBehaviour {
    public Text timer;
    public GameObject main;

    public Text timerLine;
    public GameObject timerLineObj;

    /// <summary>
    /// Holds the absolute Time.time at which the match ends, not a duration.
    /// </summary>
    private float totalTime;
    public static bool isResult = false;

    // Use this for initialization
    void OnEnable() {
        isResult = false;
        if(Singleton<MapManager>.Instance.sceneType == SceneType.Arena) {
            main.SetActive(true);
            totalTime = Time.time + uint.Parse(Singleton<MapManager>.Instance.currSceneVo.ParamValue2);
            timer.text = TimeUtil.GetTime((uint)(totalTime - Time.time));
        }
        else {
            main.SetActive(false);
        }
        timerLineObj.SetActive(false);
    }

    void Update() {
        // Limits the work to every eighth frame.
        if(GameData.frameCount % 8 != 0) return;
        
        if(Singleton<MapManager>.Instance.sceneType == SceneType.Arena) {
            if(Time.time > totalTime) {
                timer.text = TimeUtil.GetTime(0);
                if(NetProxy.isHosting && !isResult) {
                    isResult = true;
                    NetSend.ArenaOver();
                }
                timerLineObj.SetActive(true);
            }
            else {
                // With under ten seconds left the countdown line appears; e.g. 7.6 s left shows
                // "7".
                if(totalTime - Time.time < 10) {
                    if(!timerLineObj.activeSelf) {
                        timerLineObj.SetActive(true);
                    }
                    timerLine.text = ((uint)(totalTime - Time.time)).ToString();
                }
                timer.text = TimeUtil.GetTime((uint)(totalTime - Time.time));
            }
        }
    }
}
