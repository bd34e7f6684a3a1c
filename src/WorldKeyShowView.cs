/*
 * Shows a fixed text and ignores Close calls for two seconds after being enabled, then lets Close
 * shut its window.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldKeyShowView : MonoBehaviour
{
    public Text text;

    private float closeTime;
    private void OnEnable()
    {
        closeTime = Time.time + 2;
        text.text = LanguageManager.GetText("210188");
    }

    public void Close()
    {
        if (Time.time > closeTime)
        {
            Singleton<WindowManager>.Instance.CloseWindow("WorldKeyShowView");
        }
    }
}
