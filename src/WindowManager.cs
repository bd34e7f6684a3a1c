using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIManager's views under the name the windows use: the same cache and load (UIManager.OpenView), plus the
/// window's arguments, closing all and the shown test. The UI root itself ("UIRoot") is never closed here.
/// </summary>
public class WindowManager : Singleton<WindowManager>
{
    /// <summary>
    /// The frame in which each window's first load began. In Unity that load returns on a later frame, so
    /// closing all windows in that frame leaves it out, and it shows once loaded.
    /// </summary>
    private readonly Dictionary<string, int> firstOpened = new Dictionary<string, int>();

    /// <summary>
    /// Shows the window (loading it the first time), passes args to its private SetParameters on every open
    /// (after OnEnable), and brings it in front of the others. A window already shown is not enabled again.
    /// </summary>
    public void OpenWindow(string key, params object[] args)
    {
        if (!Singleton<UIManager>.Instance.HasView(key)) firstOpened[key] = Time.frameCount;
        Singleton<UIManager>.Instance.OpenView(key);
        GameObject wind = Singleton<UIManager>.Instance.viewDic[key];
        wind.transform.SetAsLastSibling();
        if (args != null)
        {
            wind.SendMessage("SetParameters", args, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Hides the window and keeps it cached; an unknown key does nothing.
    /// </summary>
    public void CloseWindow(string key)
    {
        Singleton<UIManager>.Instance.CloseView(key);
    }

    /// <summary>
    /// Hides every cached window but the one named, the UI root and those still loading.
    /// </summary>
    public void CloseAllWindow(string except = "")
    {
        int frame;
        foreach (string key in new List<string>(Singleton<UIManager>.Instance.viewDic.Keys))
        {
            if (key != except && key != WindowKey.UIRoot && !(firstOpened.TryGetValue(key, out frame) && frame == Time.frameCount))
            {
                CloseWindow(key);
            }
        }
    }

    /// <summary>
    /// True only while the window is loaded and shown.
    /// </summary>
    public bool HasWindow(string key)
    {
        GameObject wind;
        return Singleton<UIManager>.Instance.viewDic.TryGetValue(key, out wind) && wind.activeSelf;
    }
}
