/*
 * A confirmation dialog: Open stores the caller's callback in a static field and asks the window
 * manager to show "MakeSureView" with the message. SetParameters puts that message in the
 * description, and Sure runs the callback before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MakeSureView : MonoBehaviour
{
    public Text desc;
    public Text okTxt;
    public Text cancelTxt;

    public delegate void CallBack();
    /// <summary>
    /// Static, so Open can set it before any instance exists. It keeps the last callback passed in.
    /// </summary>
    static CallBack callBack;

    void OnEnable()
	{
        okTxt.text = LanguageManager.GetText("210121");
        cancelTxt.text = LanguageManager.GetText("210003");
	}

    void SetParameters(object[] args)
	{
		// Expects args[0] to be the message string.
		desc.text = (string)args[0];
	}

    public void Sure()
	{
		if (callBack != null)
		{
			callBack();
		}
		Close();
	}

	public void Close()
	{
		WindowManager.Instance.CloseWindow("MakeSureView");
    }

    public static void Open(string str, CallBack callBack_)
    {
        callBack = callBack_;
        WindowManager.Instance.OpenWindow("MakeSureView", str);
    }
}
