/*
 * Shows a coloured item message when a GetItemTip event fires, then hides it after a delay carried
 * by the event.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetItemTip : MonoBehaviour {
    public Text text;
    public GameObject main;

    void Start () {
        main.SetActive(false);
        EventSystem.AddEvent(EventType.GetItemTip, ShowTip);
    }

    void OnDestroy () {
        EventSystem.RemoveEvent(EventType.GetItemTip, ShowTip);
    }

    public void ShowTip (EventData data) {
        // Payload: [0] message, [1] hex colour without '#', [2] a boxed float of seconds until
        // CloseTip.
        object[] vs = data.data as object[];
        text.text = "<color=#" + vs[1] + ">" + vs[0] + "</color>";
        main.SetActive(true);
        // A second event before the delay ends schedules another CloseTip, and the earlier one
        // still hides the tip at its own time.
        Invoke("CloseTip", (System.Single) vs[2]);
    }

    private void CloseTip () {
        main.SetActive(false);
    }
}

public class MsgTxt {
    public string msg;
    public HurtingWordType type;

    public MsgTxt (string msg_, HurtingWordType type_) {
        msg = msg_;
        type = type_;
    }
}
