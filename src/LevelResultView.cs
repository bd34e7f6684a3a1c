/*
 * Death panel that offers a diamond revive or a retreat. On enable it turns the camera gray and
 * fills in the revives left, the player's diamonds and the cost of the next revive; on disable it
 * removes the gray. OnRevie checks the cost against the diamond balance before it sends a revive
 * request. OnRetreat records survival time and then, depending on room mode, ends the story,
 * spawns a replacement actor or opens the detail result window.
 */
using UnityEngine;

using System.Linq;
using UnityEngine.UI;

public class LevelResultView : MonoBehaviour {
    public Text revieBtnTxt;
    public Text retreatTxt;

    public Text diamondNum;
    public Text revieCostNum;
    public Image revieCostIcon;
    public Image diamondIcon;

    public GameObject revieBtn;

    protected void OnEnable()
    {
        UpdateData();
        Singleton<CameraManager>.Instance.SetCameraGray(true);
    }
    protected void OnDisable()
    {
        // Guarded, so disabling the panel does not fail when the camera manager no longer exists.
        if (Singleton<CameraManager>.Instance != null)
        {
            Singleton<CameraManager>.Instance.SetCameraGray(false);
        }
    }

    protected void UpdateData()
    {

        uint revieTimesMax = uint.Parse(ParameterCFG.items["12"].Value);
        // Revives left = parameter 12 minus revives already bought; for example, a max of 3 with 1
        // used shows (2).
        revieBtnTxt.text = StringUtil.replace(LanguageManager.GetText("210225"), "<color=#9c3e01><size=24>(" + (revieTimesMax - NetProxy.shortInfo.ReviveByDiamond).ToString() + ")</size></color>");
        if (NetProxy.isMultPlayer)
        {
            // Only multiplayer Story and Challenge rooms use the other retreat label; every other
            // case shares one label.
            if (NetProxy.roomInfo.RoomMode == RoomMode.Story || NetProxy.roomInfo.RoomMode == RoomMode.Challenge)
            {
                retreatTxt.text = LanguageManager.GetText("210254");
            }
            else
            {
                retreatTxt.text = LanguageManager.GetText("210069");
            }
        }
        else
        {
            retreatTxt.text = LanguageManager.GetText("210069");
        }

        diamondNum.text = DataManager.Diamond.ToString();
        // The revive button is shown only while revives remain.
        if (NetProxy.shortInfo.ReviveByDiamond < revieTimesMax)
        {
            revieBtn.SetActive(true);
            string[] pp = ParameterCFG.items["2"].Value.Split('|');
            // The cost list is '|'-separated and indexed by revives used, clamped to its last
            // entry: with "10|20|50" and 4 revives used, the cost is 50.
            revieCostNum.text = (int)(NetProxy.shortInfo.ReviveByDiamond) < pp.Length ? pp[NetProxy.shortInfo.ReviveByDiamond] : pp[pp.Length - 1];
            revieCostIcon.gameObject.SetActive(true);
        }
        else
        {
            revieBtn.SetActive(false);
        }
        // One loaded sprite is shared by both icons.
        Singleton<ResourceManager>.Instance.LoadMainIcon("Icon_Diamond", (icon) =>
        {
            revieCostIcon.sprite = icon;
            diamondIcon.sprite = icon;
        });
    }

    public void OnRetreat()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2002"].Value);
        // Adds the whole seconds of this session (truncated Time.time minus the start time) to the
        // stored survive time and writes the total back, so the detail view reads the full value.
        GameData.surviveTime = NetProxy.shortInfo.SurviveTime + (uint)Time.time - GameData.surviveStartTime;
        NetProxy.shortInfo.SurviveTime = GameData.surviveTime;
        if (NetProxy.isMultPlayer)
        {
            if (NetProxy.roomInfo.RoomMode == RoomMode.Story)
            {
                // In a Story room where no actor has hp left, all windows close and the story ends
                // without the detail window.
                if (NetProxy.actorDatas.Where(o => o.Value.currHp != 0).Count() == 0)
                {
                    Singleton<WindowManager>.Instance.CloseAllWindow();
                    NetSend.StoryOver();
                    return;
                }
            }
            if (NetProxy.roomInfo.RoomMode == RoomMode.Story || NetProxy.roomInfo.RoomMode == RoomMode.Challenge)
            {
                // In Story or Challenge rooms, a friendly actor picked at random from the ids in
                // parameter 70 spawns at the player's position, and only this panel closes.
                string[] result = ParameterCFG.items["70"].Value.Split('|');
                int ranId = Random.Range(0, result.Length);
                Singleton<MapManager>.Instance.CreateActor(uint.Parse(result[ranId]), GameData.myself.transform.position, CampType.Friend, GameData.myself.mapRoom.roomId, NetProxy.userId, 0, 0, false);
                Singleton<WindowManager>.Instance.CloseWindow("LevelResultView");
                return;
            }
        }
        Singleton<WindowManager>.Instance.CloseWindow("LevelResultView");
        Singleton<WindowManager>.Instance.OpenWindow("LevelResultDetailView", LevelResultEnum.Fail);
    }

    public void OnRevie()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2001"].Value);
        string[] pp = ParameterCFG.items["2"].Value.Split('|');
        // Same clamped lookup as UpdateData, here parsed to a number; uint.Parse throws if the
        // entry is not a non-negative integer.
        uint costNum = uint.Parse(NetProxy.shortInfo.ReviveByDiamond < pp.Length ? pp[NetProxy.shortInfo.ReviveByDiamond] : pp[pp.Length - 1]);
        if (DataManager.Diamond >= costNum)
        {
            Singleton<AudioManager>.Instance.Play(AudioCFG.items["2005"].Value);
            ReportManager.ReportRevive(costNum);
            RevieActor(ReviveType.Diamond);
        }
        else
        {
            // Not enough diamonds: a message naming the item from parameter 1 is shown and no
            // revive request is sent.
            EventSystem.DispatchEvent(EventType.ShowMsg, StringUtil.replace(LanguageManager.GetText("210050"), LanguageManager.GetText(ItemCFG.items[ParameterCFG.items["1"].Value].Name.ToString())));
        }
    }

    protected void RevieActor(ReviveType reviveType)
    {
        NetSend.SendRevive(NetProxy.userId, reviveType);
    }

}
