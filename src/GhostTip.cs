/*
 * Shows or hides a text message on GhostTip events, and listens only while the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GhostTip : MonoBehaviour {
    public Text text;
    public GameObject main;

    void OnEnable () {
        main.SetActive(false);
        EventSystem.AddEvent(EventType.GhostTip, GhostSoulTip);
    }

    void OnDisable () {
        main.SetActive(false);
        EventSystem.RemoveEvent(EventType.GhostTip, GhostSoulTip);
    }

    public void GhostSoulTip (EventData data) {
        object[] vs = data.data as object[];
        // Payload: [0] is the text, and [1] is a boxed bool where true shows the message and false
        // hides it.
        if ((System.Boolean) vs[1]) {
            text.text = vs[0].ToString();
            main.SetActive(true);
        } else {
            CloseTip();
        }
    }

    private void CloseTip () {
        main.SetActive(false);
    }
}
