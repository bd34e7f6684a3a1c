/*
 * Provides a string-keyed publish/subscribe hub with deferred delivery. The public DispatchEvent
 * only queues an EventData. Update, called each frame from StartUp, drains the queue in order and
 * hands each message to the DelegateEvent registered for its type. Listeners live in one static
 * dictionary, with an entry created on the first AddEvent for a type. DelegateEvent wraps a
 * multicast delegate, and EventType lists the type strings used as keys.
 */
using System.Collections.Generic;

public class EventSystem
{
    /// <summary>
    /// Holds one DelegateEvent per type; an entry is never removed, even after its last listener
    /// is.
    /// </summary>
    private static Dictionary<string, DelegateEvent> gameListeners = new Dictionary<string, DelegateEvent>();
    /// <summary>
    /// FIFO queue of pending messages, filled by the public DispatchEvent.
    /// </summary>
    private static List<EventData> messages = new List<EventData>();

    public static void Update()
    {
        // The count is checked again on each pass, so messages queued by a handler are delivered
        // in the same Update call rather than on the next frame.
        while (messages.Count > 0)
        {
            if (messages[0] != null)
            {
                DispatchEvent(messages[0].type, messages[0].data, gameListeners);
            }
            // A message is removed only after its handlers return; if one throws, the message
            // stays at the front for the next Update.
            messages.RemoveAt(0);
        }
    }

    private static void AddEvent(string type, DelegateEvent.EventHandler listenerFunc, Dictionary<string, DelegateEvent> listeners)
    {
        DelegateEvent delegateEvent;
        if (listeners.ContainsKey(type))
        {
            delegateEvent = listeners[type];
        }
        else
        {
            delegateEvent = new DelegateEvent();
            listeners.Add(type, delegateEvent);
        }
        // Adding the same handler twice subscribes it twice, so it then runs twice per message.
        delegateEvent.AddListener(listenerFunc);
    }

    private static void RemoveEvent(string type, DelegateEvent.EventHandler listenerFunc, Dictionary<string, DelegateEvent> listeners)
    {
        // Null handlers and types that were never registered are ignored.
        if (listenerFunc == null) return;
        if (!listeners.ContainsKey(type)) return;

        DelegateEvent delegateEvent = listeners[type];
        delegateEvent.RemoveListener(listenerFunc);
    }

    private static void DispatchEvent(string type, object data, Dictionary<string, DelegateEvent> listeners)
    {
        // Listeners are looked up at delivery, so a handler added after a message is queued but
        // before Update still receives it; a message with no listeners is dropped.
        if (!listeners.ContainsKey(type))
            return;

        EventData eventData = new EventData();
        eventData.type = type;
        eventData.data = data;
        DelegateEvent delegateEvent = listeners[type];
        delegateEvent.Handle(eventData);
    }

    public static void AddEvent(string type, DelegateEvent.EventHandler listenerFunc)
    {
        AddEvent(type, listenerFunc, gameListeners);
    }

    public static void RemoveEvent(string type, DelegateEvent.EventHandler listenerFunc)
    {
        RemoveEvent(type, listenerFunc, gameListeners);
    }

    public static void DispatchEvent(string type, object data = null)
    {
        // Delivery is deferred; no handler runs until the next EventSystem.Update.
        EventData eventData = new EventData();
        eventData.type = type;
        eventData.data = data;
        messages.Add(eventData);
    }

    /// <summary>
    /// Several values are queued together as one object[] payload.
    /// </summary>
    public static void DispatchEvent(string type, params object[] data)
    {
        // The cast to object selects the single-payload overload instead of calling this method
        // again, so listeners receive the whole object[] as data.
        DispatchEvent(type, (object)data);
    }
}

/// <summary>
/// Wraps one multicast event; handlers run in the order they were added.
/// </summary>
public class DelegateEvent
{
    //响应方法事件类型
    public delegate void EventHandler(EventData data);

    public event EventHandler eventHandle;

    /// <summary>
    /// 调用监听此事件的所有回调方法
    /// </summary>
    public void Handle(EventData data)
    {
        if (eventHandle != null)
        {
            eventHandle(data);
        }
    }

    /// <summary>
    /// 移除一个监听此事件的回调方法
    /// </summary>
    public void RemoveListener(EventHandler removeHandle)
    {
        if (eventHandle != null)
        {
            // As with any delegate -=, removing a handler that was added twice removes only one of
            // its copies.
            eventHandle -= removeHandle;
        }
    }

    /// <summary>
    /// 增加一个监听此事件的回调方法
    /// </summary>
    public void AddListener(EventHandler addHandle)
    {
        this.eventHandle += addHandle;
    }
}

/// <summary>
/// Message envelope: type is the key it was dispatched under, and data is the payload, or null when
/// none was given.
/// </summary>
public class EventData
{
    public string type;
    public object data;
}

/// <summary>
/// Type names used as listener keys; each value equals its field name, and matching compares string
/// content.
/// </summary>
public class EventType
{
    public static string CheckVesionComplete = "CheckVesionComplete";
    public static string ShowMsg = "ShowMsg";
    public static string HideUI = "HideUI";
    public static string UseSkill = "UseSkill";
    public static string ClearElement = "ClearElement";
    public static string SelectElement = "SelectElement";
    public static string CreateObject = "CreateObject";
    public static string SysMovement = "SysMovement";
    public static string UpdateMoney = "UpdateMoney";
    public static string EnterHome = "EnterHome";
    public static string EnterMap = "EnterMap";
    public static string EnterLevel = "EnterLevel";
    public static string ActionEvent = "ActionEvent";
    public static string CancelAttack = "CancelAttack";
    public static string UseMagic = "UseMagic";
    public static string UpdateElement = "UpdateElement";
    public static string ShowDialogue = "ShowDialogue";
    public static string ShopSelectItem = "ShopSelectItem";
    public static string SkillBookSelectItem = "SkillBookSelectItem";
    public static string SkillSelectItem = "SkillSelectItem";
    public static string UpdateCarryItem = "UpdateCarryItem";
    public static string UpdateWeapon = "UpdateWeapon";
    public static string UpdateBossHp = "UpdateBossHp";
    public static string ResetAttackJoystickPos = "ResetAttackJoystickPos";
    public static string UpdateUseItemCD = "UpdateUseItemCD";
    public static string UpdateGuideStep = "UpdateGuideStep";
    public static string OnShowGuideImage = "OnShowGuideImage";
    public static string CageOver = "CageOver";
    public static string EnterRoom = "EnterRoom";
    public static string EnterInRoom = "EnterInRoom";
    public static string KillRoomMonster = "KillRoomMonster";
    public static string UpdateMainDoorStatus = "UpdateMainDoorStatus";
    public static string SwitchAutoMagic = "SwitchAutoMagic";
    public static string SwitchAutoJoystic = "SwitchAutoJoystic";
    public static string SwitchSkillBtn = "SwitchSkillBtn";
    public static string UpdateChallengeStatus = "UpdateChallengeStatus";
    public static string UpdateArenaScore = "UpdateArenaScore";
    public static string UpdateArenaBuff = "UpdateArenaBuff";
    public static string MoveTeleport = "MoveTeleport";
    public static string KeyUp = "KeyUp";
    public static string KeyDown = "KeyDown";
    public static string OnUseItem = "OnUseItem";
    public static string ProcessEvent = "ProcessEvent";
    public static string RemoveMinic = "RemoveMinic";
    public static string UseSkill_Guide = "UseSkill_Guide";
    public static string UpdateWorldKey = "UpdateWorldKey";
    public static string UpdateEquip = "UpdateEquip";
    public static string SelectEquip = "SelectEquip";
    public static string PreSwitchEquip = "PreSwitchEquip";
    public static string GetItemTip = "GetItemTip";
    public static string GhostTip = "GhostTip";
    public static string Net_Connected = "Net_Connected";
    public static string Net_ConnectOutLimit = "Net_ConnectOutLimit";
    public static string Net_LoginPlatformSuccess = "Net_LoginPlatformSuccess";
    public static string Net_LoginUserSuccess = "Net_LoginUserSuccess";
    public static string Net_ReadMail = "Net_ReadMail";
    public static string Net_GetNewMail = "Net_GetNewMail";
    public static string Net_UnlockRoleSuccess = "Net_UnlockRoleSuccess";
    public static string Net_ChangeRoleSuccess = "Net_ChangeRoleSuccess";
    public static string Net_UnlockingItemSuccess = "Net_UnlockingItemSuccess";
    public static string Net_UnlockedItemSuccess = "Net_UnlockedItemSuccess";
    public static string Net_UnlockSlotSuccess = "Net_UnlockSlotSuccess";
    public static string Net_EquipItemSuccess = "Net_EquipItemSuccess";
    public static string Net_UpdateSearchInfo = "Net_UpdateSearchInfo";
    public static string Net_EnterScene = "Net_EnterScene";
    public static string Net_UpdateRoomUsers = "Net_UpdateRoomUsers";
    public static string Net_PlayerLeave = "Net_PlayerLeave";
    public static string Net_GameStartReady = "Net_GameStartReady";
}
