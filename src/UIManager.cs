/*
 * Opens and closes UI windows by key, keeping each loaded window in viewDic so later opens only
 * reactivate it. The first open loads the prefab through ResourceManager asynchronously and
 * instantiates it under this manager's transform. Closing only hides the window, so it stays
 * cached. WindowKey holds named string constants, each equal to its own name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI管理器
/// 管理UI的加载和关闭,界面缓存等逻辑
/// </summary>
public class UIManager : Singleton<UIManager>
{
    public delegate void CallBack();
    /// <summary>
    /// Instantiated windows by key; nothing in this class removes an entry.
    /// </summary>
    public Dictionary<string, GameObject> viewDic = new Dictionary<string, GameObject>();
    
    public UIManager() {}

    /// <summary>
    /// The callback runs only after a fresh load and instantiation, not when a cached window is
    /// reactivated. Until the load finishes, the key is not yet in viewDic.
    /// </summary>
    public void OpenView(string key, CallBack callBack = null) 
    {
        GameObject wind;
        if (viewDic.TryGetValue(key, out wind))
        {
            wind.SetActive(true);
        }
        else
        {
            Singleton<ResourceManager>.Instance.LoadGUI(key, (GameObject winObj) =>
            {
                wind = GameObject.Instantiate(winObj, transform);
                viewDic[key] = wind;
                if (callBack!=null)
                {
                    callBack();
                }
            });
        }
    }

    /// <summary>
    /// An unknown or not yet loaded key does nothing.
    /// </summary>
    public void CloseView(string key) 
    {
        GameObject obj;
        if (viewDic.TryGetValue(key, out obj))
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// True once a window has loaded, even while it is closed.
    /// </summary>
    public bool HasView(string key) 
    {
        return viewDic.ContainsKey(key);
    }
}

public class WindowKey
{
    public const string UIRoot = "UIRoot";
    public const string MainUI = "MainUI";
    public const string Revive = "Revive";
    public const string LevelResultView = "LevelResultView";
    public const string LevelResultDetailView = "LevelResultDetailView";
    public const string PauseView = "PauseView";
    public const string GMView = "GMView";
    public const string World1BossAppear = "World1BossAppear";
    public const string World2BossAppear = "World2BossAppear";
    public const string World3BossAppear = "World3BossAppear";
    public const string World4BossAppear = "World4BossAppear";
    public const string World99BossAppear = "World99BossAppear";
    public const string ItemView = "ItemView";
    public const string TreasureMapView = "TreasureMapView";
    public const string RoleView = "RoleView";
    public const string PlayerView = "PlayerView";
    public const string AltarSuccessView = "AltarSuccessView";
    public const string ShopView = "ShopView";
    public const string MailView = "MailView";
    public const string NewspaperView = "NewspaperView";
    public const string MonsterView = "MonsterView";
    public const string MonsterShowView = "MonsterShowView";
    public const string MultRoomView = "MultRoomView";
    public const string MultSearchView = "MultSearchView";
    public const string MultRoomCreateView = "MultRoomCreateView";
    public const string MultRoomWaitingView = "MultRoomWaitingView";
    public const string MakeSureView = "MakeSureView";
    public const string ChallengeResultView = "ChallengeResultView";
    public const string ArenaResultView = "ArenaResultView";
    public const string ArenaDeathView = "ArenaDeathView";
    public const string GuideView = "GuideView";
    public const string BoardCastView = "BoardCastView";
    public const string WorldKeyView = "WorldKeyView";
    public const string WorldKeyShowView = "WorldKeyShowView";
    public const string ItemUnlockView = "ItemUnlockView";
    public const string DisConnectView = "DisConnectView";
}
