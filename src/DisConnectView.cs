/*
 * Disconnect prompt: shows a message and a reconnect button. ReConnect hides the button and swaps
 * in a different message.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisConnectView : MonoBehaviour {
    public Text desc;
    public Text btnTxt;
    public GameObject connectBtn;
    // Use this for initialization
    void OnEnable () {
        connectBtn.SetActive(true);
        desc.text = LanguageManager.GetText("210236");
        btnTxt.text = LanguageManager.GetText("210237");
	}
	
	public void ReConnect() {
        connectBtn.SetActive(false);
        desc.text = LanguageManager.GetText("210245");
    }
}
