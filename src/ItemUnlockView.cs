/*
 * Confirmation dialog. The static Open stores a callback and opens the window through
 * WindowManager with a title, two texts, a cost and a flag. Sure runs that callback and then
 * closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUnlockView : MonoBehaviour
{
    public Text title;
    public Text desc;
    public Text desc2;
    public Text cost;
    public Text okBtnTxt;
    public Text cancelTxt;
    public GameObject costIcon;
    public GameObject cancelBtn;
    public Grid grid;
    public delegate void CallBack();

    /// <summary>
    /// The callback is static, so one callback is shared by all instances and each call to Open
    /// replaces the previous one.
    /// </summary>
    static CallBack callBack;

    private void OnEnable()
    {
        okBtnTxt.text = LanguageManager.GetText("210121");
        cancelTxt.text = LanguageManager.GetText("210003");
    }

    void SetParameters(object[] args)
    {
       title.text = (string)args[0];
       desc.text = (string)args[1];
        desc2.text = (string)args[2];
        cost.text = ((uint)args[3]).ToString();
        // The args follow Open's order: title, two texts, cost, flag. When the flag is false, the
        // cost and the cancel button are hidden, leaving a plain OK dialog.
        if ((bool)args[4])
        {
            costIcon.SetActive(true);
            cancelBtn.SetActive(true);
        }
        else
        {
            cost.text = string.Empty;
            costIcon.SetActive(false);
            cancelBtn.SetActive(false);
        }
        grid.ResetPosition();
    }

    public void Sure()
    {
        if(callBack != null)
        {
            callBack();
        }
        Close();
    }

    public void Close()
    {
        Singleton<WindowManager>.Instance.CloseWindow("ItemUnlockView");
    }

    public static void Open(string title, string str1,string str2,uint cost, bool showCancle, CallBack callBack_)
    {
        callBack = callBack_;
        Singleton<WindowManager>.Instance.OpenWindow("ItemUnlockView", title, str1, str2, cost, showCancle);
    }
}
