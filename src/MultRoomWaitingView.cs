/*
 * The room waiting screen. On enable it replaces the lobby window, titles itself by room mode and
 * subscribes to net events for user changes and game-start readiness. Player slots are filled in
 * order from the room's user list. The host can start once more than one user is present, and a
 * ready event starts a countdown that Update draws each frame. Close always leaves the room and
 * reopens the lobby.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultRoomWaitingView : MonoBehaviour
{
    public Text titleTxt;                         //房间模式
    public Text startTxt;                       //开始按钮文字
	public Text waitingTxt;
	public GameObject closeBtn;
	public GameObject startBtn;

    public Grid playerGird;

    public List<MultRoomPlayerItem> multRoomPlayers = new List<MultRoomPlayerItem>();

    /// <summary>
    /// Set only by OnGameStartReady and reset on every enable. While it is false, Update leaves the
    /// waiting text alone.
    /// </summary>
    private bool isReady = false;

    void OnEnable()
    {
        isReady = false;
        WindowManager.Instance.CloseWindow("MultRoomView");
        // The default title applies to modes other than the three handled below.
        titleTxt.text = LanguageManager.GetText("210087");
        if (NetProxy.roomInfo.RoomMode == RoomMode.Story)
        {
            titleTxt.text = LanguageManager.GetText("210084");
        }
        else if (NetProxy.roomInfo.RoomMode == RoomMode.Challenge)
        {
            titleTxt.text = LanguageManager.GetText("210085");
        }
        else if (NetProxy.roomInfo.RoomMode == RoomMode.Arena)
        {
            titleTxt.text = LanguageManager.GetText("210086");
        }

        OnUpdateRoom();
        OnUpdateRoomUsers();

        // These subscriptions are paired with OnDisable, so reopening the window does not register
        // the handlers twice.
        EventSystem.AddEvent(EventType.Net_GameStartReady, OnGameStartReady);
        EventSystem.AddEvent(EventType.Net_UpdateRoomUsers, OnUpdateRoomUsers);
    }

    void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.Net_GameStartReady, OnGameStartReady);
        EventSystem.RemoveEvent(EventType.Net_UpdateRoomUsers, OnUpdateRoomUsers);
    }

	void Update()
	{
		if (isReady) 
		{
			// Whole seconds left, truncated and clamped at zero. Example: after 2.5 s of a 6 s
			// wait it shows 3.
			int time = Mathf.Max(0, (int)(NetProxy.startTime - Time.time));
			waitingTxt.text = time + LanguageManager.GetText("210105");
		}
	}

    //房间更新
    public void OnUpdateRoom()
    {
		startBtn.SetActive (true);
        if (NetProxy.isHosting)
        {
			// Only the host sees the close button, and the start button's text differs by role.
			closeBtn.SetActive (true);
			startTxt.text = LanguageManager.GetText("210099");
        }
        else
        {
			closeBtn.SetActive (false);
			startTxt.text = LanguageManager.GetText("210100");
        }
        waitingTxt.text = LanguageManager.GetText("210234") + ":" + NetProxy.roomInfo.RoomCode + " " + LanguageManager.GetText("210104");
    }

    //房间成员更新
    public void OnUpdateRoomUsers(EventData data = null)
    {
        int i = 0;
        foreach (var member in NetProxy.roomInfo.UserInfos)
        { 
            // Fills slots in list order. This relies on multRoomPlayers having at least as many
            // slots as there are users.
            multRoomPlayers[i++].SetData(member);
        }
        // Continues from the first unused slot and clears the rest, so players who left disappear.
        for (; i < multRoomPlayers.Count; i++)
		{
			multRoomPlayers[i].Clear();
		}
    }


    public void OnGameStartReady(EventData eventData)
    {
        isReady = true;
        // Sets the countdown to six seconds from now.
        NetProxy.startTime = Time.time + 6;
		startBtn.SetActive (false);
	}

    //开始游戏
    public void StartGame()
	{
        if (NetProxy.isHosting)
        {
            // The host may start only with more than one user. Otherwise a message is dispatched
            // and nothing is sent.
            if (NetProxy.roomInfo.UserInfos.Count > 1)
            {
                NetSend.GameStartReady();
				startBtn.SetActive (false);
            }
            else
            {
                EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("玩家人数不足"));
            }
        }
        else
        {
            // For non-hosts the start button acts as a leave button.
            Close();
        }
	}

    //关闭
	public void Close()
	{
        NetSend.LeaveRoom();
		WindowManager.Instance.CloseWindow ("MultRoomWaitingView");
        // Reopening the lobby is needed because OnEnable closed it.
        WindowManager.Instance.OpenWindow("MultRoomView", null);
    }
}
