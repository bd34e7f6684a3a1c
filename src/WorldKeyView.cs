/*
 * Shows a key-gained panel: SetParameters hides the panel and stores the key id, and two seconds
 * later DelayShow reveals it with text, effect and sound. Three seconds after that, the window
 * closes, five seconds after SetParameters in total.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldKeyView : MonoBehaviour
{
    public GameObject mainObj;
    public Text keyDesc;
    public GameObject effectPos;

    private uint keyId;

    private void SetParameters(object[] args)
    {
        mainObj.SetActive(false);
        keyId = (uint)args[0];
        Invoke("DelayShow", 2);
    }

    private void DelayShow()
    {
        mainObj.SetActive(true);
        Invoke("Close", 3);
        // Puts the localized name of the key's item entry into the template text.
        keyDesc.text = StringUtil.replace(LanguageManager.GetText("210187"), LanguageManager.GetText(ItemCFG.items[keyId.ToString()].Name.ToString()));
        SkillManager.ShowEffect(effectPos.transform.position, "Story_GainKey_" + keyId, 3);
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2025"].Value);
    }

    public void Close()
    {
        Singleton<WindowManager>.Instance.CloseWindow("WorldKeyView");
    }
}
