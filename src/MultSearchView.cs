/*
 * Runs a room-search panel that shows either a code input or the room held in
 * NetProxy.searchRoomInfo. The join button either looks up the typed code or enters the found
 * room. While enabled, the panel redraws whenever Net_UpdateSearchInfo fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultSearchView : MonoBehaviour
{
    public Text roomInfo;
    public Text inputTxt;
    public Text joinBtnTxt;
    public Text defaultTxt;
    public GameObject searchObj;
    public InputField inputField;

    private void OnEnable()
    {
        // Clearing the result here means a room found during an earlier opening is never shown
        // again.
        NetProxy.searchRoomInfo = null;
        defaultTxt.text = LanguageManager.GetText("210235");
        inputTxt.text = LanguageManager.GetText("210091");
        OnUpdateSearchInfo();
        EventSystem.AddEvent(EventType.Net_UpdateSearchInfo, OnUpdateSearchInfo);
    }
    private void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.Net_UpdateSearchInfo, OnUpdateSearchInfo);
    }

    /// <summary>
    /// The optional parameter lets this method serve both as the event callback and as a direct
    /// refresh.
    /// </summary>
    public void OnUpdateSearchInfo(EventData data = null)
    {
        if (NetProxy.searchRoomInfo != null)
        {
            searchObj.SetActive(true);
            // A Story room with code 1234 and two users gives "1234 <mode text>    <label>:2/4".
            // Any mode other than Story or Challenge uses the third text.
            roomInfo.text = NetProxy.searchRoomInfo.RoomCode + " " + (NetProxy.searchRoomInfo.RoomMode == RoomMode.Story ? LanguageManager.GetText("210084") : NetProxy.searchRoomInfo.RoomMode == RoomMode.Challenge ? LanguageManager.GetText("210085") : LanguageManager.GetText("210086")) + "    " + LanguageManager.GetText("210096") + ":" + NetProxy.searchRoomInfo.UserInfos.Count + "/4";
            inputField.gameObject.SetActive(false);
            joinBtnTxt.text = LanguageManager.GetText("210089");
        }
        else
        {
            searchObj.SetActive(false);
            inputField.gameObject.SetActive(true);
            joinBtnTxt.text = LanguageManager.GetText("210092");
        }
    }

    public void DeleteSearchInfo()
    {
        NetProxy.searchRoomInfo = null;
        OnUpdateSearchInfo();
    }

    public void EnterRoom()
    {
        // With a found room, the button joins it by RoomId and closes the panel. Otherwise it
        // sends the typed code as a lookup, and an empty field sends nothing.
        if (NetProxy.searchRoomInfo != null)
        {
            NetSend.EnterRoom(NetProxy.searchRoomInfo.RoomId);
            Close();
        }
        else
        {
            if (!string.IsNullOrEmpty(inputField.text))
            {
                NetSend.GetRoomInfo(inputField.text);
            }
        }
    }

    public void Close()
    {
        Singleton<WindowManager>.Instance.CloseWindow("MultSearchView");
    }
}
