/*
 * The multiplayer lobby. It remembers the chosen RoomMode and sends it with quick-match and
 * create-room requests. Mode items call SelectRoom to change the choice and update their
 * highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MultRoomView : MonoBehaviour
{
	public Text searchTxt;
	public Text quickBtnTxt;
	public Text createBtnTxt;

    /// <summary>
    /// Used by FastJoin and CreateRoom, so it must reflect the highlighted mode.
    /// </summary>
    private RoomMode currRoomMode;

	public List<MultModeItem> multModeItems = new List<MultModeItem>();

	void OnEnable()
	{
		// Each time the lobby opens it resets to Story, regardless of the previous choice.
		currRoomMode = RoomMode.Story;
		SelectRoom (currRoomMode);
		searchTxt.text = LanguageManager.GetText("210092");
		quickBtnTxt.text = LanguageManager.GetText("210088");
		createBtnTxt.text = LanguageManager.GetText("210090");
	}

	public void SelectRoom(RoomMode mode)
	{
        // Updates the state and the highlight together, so every item other than the matching one
        // is cleared.
        currRoomMode = mode;
		for (int i = 0; i < multModeItems.Count; i++) {
			if (multModeItems [i].roomMode == mode) {
				multModeItems [i].Select ();
			} else {
				multModeItems [i].Clear ();
			}
		}
	}

	//快速匹配
	public void FastJoin()
	{
        NetSend.FastEnterRoom(currRoomMode);
	}

	//创建房间
	public void CreateRoom()
	{
        NetSend.CreateRoom(currRoomMode);
	}

    //搜索房间
    public void SearchRoom()
    {
        WindowManager.Instance.OpenWindow("MultSearchView", null);
    }

	public void Close()
	{
		WindowManager.Instance.CloseWindow ("MultRoomView");
	}
}
