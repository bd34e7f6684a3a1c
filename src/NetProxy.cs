/*
 * Dispatches incoming RakNet packets for the game client and keeps the client's account, run and
 * room state in static fields. ProcessMessage(ref packet) loads each packet into one shared
 * ByteBuffer and reads its first byte. Connection events update the connection flags and may
 * reconnect; user packets go on to ProcessMessage(), which reads a header, a user id and a
 * payload. Most server responses are parsed with protobuf parsers and written into gameInfo,
 * shortInfo, mailList or roomInfo, then announced through EventSystem. Game-sync messages are
 * unwrapped again into the same buffer and decoded field by field in SynMsg, which drives scene
 * objects found through SceneBase.Find.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using UnityEngine;

/// <summary>
/// All members are static, so the class acts as one process-wide store plus dispatcher, and every
/// handler below reads and writes the same fields.
/// </summary>
public class NetProxy
{
    /// <summary>
    /// Account-wide data from the last successful login response. Almost every handler dereferences
    /// it, so login must succeed before those messages arrive.
    /// </summary>
    public static GameInfo gameInfo;
    /// <summary>
    /// Progress of the current run: level, world, world level, drawn worlds, revive counters and
    /// items locked during the run. It is replaced at login or rebuilt by ResetShortInfo.
    /// </summary>
    public static ShortInfo shortInfo;

    /// <summary>
    /// Mail titles from the last login; new-mail notifications append to it, so it must be set by a
    /// login first.
    /// </summary>
    public static List<MailTitle> mailList;
    
    /// <summary>
    /// The room this client is in, or null when it is in none. Cleared on leaving, on the host
    /// leaving and on game end.
    /// </summary>
    public static RoomInfo roomInfo;
    /// <summary>
    /// This client's user id, copied from gameInfo at login. Sync messages compare it with entity
    /// keys to skip the entity keyed by this id.
    /// </summary>
    public static uint userId;
    /// <summary>
    /// True when roomInfo.HostId equals this user's id; recomputed each time a room is created or
    /// entered.
    /// </summary>
    public static bool isHosting;
    public static bool isStarting;
    public static float startTime;
    /// <summary>
    /// Set when a multiplayer game starts and cleared by the story, arena and challenge result
    /// syncs. It decides how a host leaving mid-room is handled.
    /// </summary>
    public static bool isMultPlayer;
    /// <summary>
    /// Copies of the room host's unlock items, used world keys and world levels, filled when a
    /// story-mode room game starts.
    /// </summary>
    public static List<uint> unlockItems;
    public static List<uint> usedWorldKeys;
    public static List<WorldLevel> worldLevels;
    /// <summary>
    /// Result of the last room lookup; set to null when the server returns a nonzero code.
    /// </summary>
    public static RoomInfo searchRoomInfo;

    /// <summary>
    /// Set when the server reports no free connection slots and cleared once a connection is
    /// accepted.
    /// </summary>
    public static bool isServerLimit = false;
    public static bool isConnected;
    /// <summary>
    /// Per-player ActorData for the running multiplayer game, keyed by user id. Rebuilt from
    /// scratch at every game start.
    /// </summary>
    public static Dictionary<uint, ActorData> actorDatas = new Dictionary<uint, ActorData>();
    /// <summary>
    /// One buffer reused for every packet and for every unwrapped sync payload. Each handler must
    /// finish reading before the next SetBytes call replaces the contents.
    /// </summary>
    static ByteBuffer byteBuffer = new ByteBuffer(true);

    /// <summary>
    /// Time.time before which a further EnterScene or ResetLevel sync is ignored; each accepted
    /// EnterScene moves it 2 seconds ahead.
    /// </summary>
    static float enterSceneTime;

    /// <summary>
    /// Starts a fresh run at level 1, world 1, world level 1 and sends it to the server. It reads
    /// gameInfo, so gameInfo must already hold the login data.
    /// </summary>
    public static void ResetShortInfo()
    {
        shortInfo = new ShortInfo();
        // MapManager's counters and the new shortInfo are both set to 1 so the scene position and
        // the saved run agree.
        Singleton<MapManager>.Instance.currLevel = 1;
        Singleton<MapManager>.Instance.currWorld = 1;
        Singleton<MapManager>.Instance.currWorldLevel = 1;
        shortInfo.Level = 1;
        shortInfo.World = 1;
        shortInfo.WorldLevel = 1;
        // The worlds for the run are drawn from gameInfo's world levels and used world keys;
        // ToList passes list copies instead of the protobuf collections.
        shortInfo.Worlds.Add(CommonUtil.GetRandWorlds(gameInfo.WorldLevels.ToList(), gameInfo.UsedWorldKeys.ToList()));
        // The rebuilt run goes to the server immediately, so the server's record matches the
        // reset.
        NetSend.SetShortInfo(shortInfo);
    }

    /// <summary>
    /// Entry point for each received packet. The first byte is a RakNet message id; only
    /// ID_USER_PACKET_ENUM carries game data, and it is decoded from the same buffer position after
    /// that byte.
    /// </summary>
    public static void ProcessMessage(ref RakNet.Packet packet)
    {
        // The buffer is reloaded for every packet, so nothing read from an earlier packet survives
        // past this line.
        byteBuffer.SetBytes(packet.data);

        switch ((RakNet.DefaultMessageIDTypes)byteBuffer.ReadByte())
        {
            case RakNet.DefaultMessageIDTypes.ID_CONNECTION_ATTEMPT_FAILED:
                Debug.Log("连接尝试失败");
                isConnected = false;
                // A failed attempt reconnects at once, with no delay or retry limit in this code.
                Singleton<NetManager>.Instance.Connect();
                break;
            case RakNet.DefaultMessageIDTypes.ID_DISCONNECTION_NOTIFICATION:
            case RakNet.DefaultMessageIDTypes.ID_CONNECTION_LOST:
                Debug.Log("连接丢失");
                isConnected = false;
                // A clean disconnect and a lost connection are handled the same way: mark
                // disconnected and reconnect.
                Singleton<NetManager>.Instance.Connect();
                break;
            case RakNet.DefaultMessageIDTypes.ID_NO_FREE_INCOMING_CONNECTIONS:
                Debug.Log("连接超过上限");
                isConnected = false;
                // Unlike the other failures, a full server does not trigger a reconnect; it only
                // sets the limit flag and raises an event for the UI.
                isServerLimit = true;
                EventSystem.DispatchEvent(EventType.Net_ConnectOutLimit);
                break;
            case RakNet.DefaultMessageIDTypes.ID_CONNECTION_REQUEST_ACCEPTED:
                Debug.Log("连接成功");
                isConnected = true;
                isServerLimit = false;
                // The SDK is told about the connection before the connected event is dispatched,
                // so listeners run after that call.
                Singleton<SDKManager>.Instance.ConnectServer();
                EventSystem.DispatchEvent(EventType.Net_Connected);
                // Outside the login scene an accepted connection is a reconnect, so the disconnect
                // window is closed; on the login scene it is left alone.
                if (Singleton<MapManager>.Instance.sceneType != SceneType.Login)
                {
                    Singleton<WindowManager>.Instance.CloseWindow("DisConnectView");
                }
                break;
            case RakNet.DefaultMessageIDTypes.ID_USER_PACKET_ENUM:
                // Continues reading the packet already in byteBuffer; it must only be called right
                // after the message id byte has been read.
                ProcessMessage();
                break;
        }
    }
    /// <summary>
    /// Reads a message header, a user id and the payload bytes from byteBuffer, then applies the
    /// server message the header names. For responses carrying RetCode, only 0 is acted on; any
    /// other code is dropped without an event.
    /// </summary>
    public static void ProcessMessage()
    {
        // Only the header int goes through IPAddress.NetworkToHostOrder, which swaps its byte
        // order on little-endian hosts and leaves it on big-endian ones.
        MsgHead msgHead = (MsgHead)IPAddress.NetworkToHostOrder(byteBuffer.ReadInt());
        uint userId1 = byteBuffer.ReadUInt();
        // The remaining payload is a protobuf message; each case picks the message type to parse
        // it as.
        byte[] contents = byteBuffer.ReadBytes();
        switch (msgHead)
        {
            case MsgHead.MsgIdS2CLogin:
                LoginResponse dataLogin = LoginResponse.Parser.ParseFrom(contents);
                if (dataLogin.RetCode == 0)
                {
                    // gameInfo is replaced on every successful login, including reconnects
                    // mid-game.
                    gameInfo = dataLogin.GameInfo;
                    userId = gameInfo.UserId;
                    // The run state is only taken from the server while on the login scene; a
                    // login during play keeps the current shortInfo.
                    if (Singleton<MapManager>.Instance.sceneType == SceneType.Login)
                    {
                        //登录刷新是否死亡
                        if (gameInfo.IsDead)//重置
                        {
                            // A dead character starts a new run instead of resuming the saved one;
                            // this runs after gameInfo is assigned because ResetShortInfo reads
                            // it.
                            ResetShortInfo();
                        }
                        else
                        {
                            // A living character resumes the run saved on the server.
                            shortInfo = gameInfo.ShortInfo;
                        }
                        // Runs after shortInfo is chosen, on the login scene only.
                        GameData.Reset();
                    }
                    // The mail list is rebuilt from the login response each time, dropping titles
                    // added by earlier notifications.
                    mailList = dataLogin.MailTitleList.ToList();
                    EventSystem.DispatchEvent(EventType.Net_LoginUserSuccess);
                }
                break;
            case MsgHead.MsgIdS2CHeartBeat:
                NetSend.HeartBeat();
                break;
            case MsgHead.MsgIdS2CAddflag:
                AddFlag dataAddflag = AddFlag.Parser.ParseFrom(contents);
                // The flag is appended as received, with no lookup first.
                gameInfo.Flags.Add(dataAddflag.Flag);
                break;
            case MsgHead.MsgIdS2CUnlockrole:
                UnlockRoleResponse dataUnlockrole = UnlockRoleResponse.Parser.ParseFrom(contents);
                if (dataUnlockrole.RetCode == 0)
                {
                    gameInfo.UnlockActors.Add(dataUnlockrole.RoleId);
                    // A newly unlocked role gets an equip record with a single slot, slot 0,
                    // already unlocked; other slots are added by the slot-unlock handler.
                    ActorEquip equip = new ActorEquip();
                    equip.RoleId = dataUnlockrole.RoleId;
                    EquipSlot slot = new EquipSlot();
                    slot.Slot = 0;
                    slot.LockType = LockType.Unlocked;
                    equip.EquipSlot.Add(slot);
                    gameInfo.ActorEquip.Add(equip);

                    // The message is shown before the success event, so listeners see the role
                    // already added to UnlockActors and ActorEquip.
                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210053"));
                    EventSystem.DispatchEvent(EventType.Net_UnlockRoleSuccess, dataUnlockrole.RoleId);
                }
                break;
            case MsgHead.MsgIdS2CChangerole:
                ChangeRoleResponse dataChangerole = ChangeRoleResponse.Parser.ParseFrom(contents);
                if (dataChangerole.RetCode == 0)
                {
                    // Only the selected role id changes; equipment records stay keyed by their own
                    // role ids.
                    gameInfo.RoleId = dataChangerole.RoleId;
                    EventSystem.DispatchEvent(EventType.Net_ChangeRoleSuccess, dataChangerole.RoleId);
                }
                break;
            case MsgHead.MsgIdS2CUnlockingitem:
                UnlockingItemResponse dataUnlockingitem = UnlockingItemResponse.Parser.ParseFrom(contents);
                if (dataUnlockingitem.RetCode == 0)
                {
                    bool have = false;
                    // Upsert by slot: an entry with the same Slot is replaced, otherwise the new
                    // entry is appended. For example, slots 0 and 2 stored and slot 2 received
                    // replaces the second entry; slot 3 received adds a third.
                    for (int i = 0; i < gameInfo.UnlockingItems.Count; i++)
                    {
                        if (gameInfo.UnlockingItems[i].Slot == dataUnlockingitem.UnlockingItem.Slot)
                        {
                            have = true;
                            gameInfo.UnlockingItems[i] = dataUnlockingitem.UnlockingItem;
                            break;
                        }
                    }
                    if (!have)
                    {
                        gameInfo.UnlockingItems.Add(dataUnlockingitem.UnlockingItem);
                    }

                    EventSystem.DispatchEvent(EventType.Net_UnlockingItemSuccess);
                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210216"));
                }
                break;
            case MsgHead.MsgIdS2CUnlockeditem:
                UnlockedItemResponse dataUnlockeditem = UnlockedItemResponse.Parser.ParseFrom(contents);
                if (dataUnlockeditem.RetCode == 0)
                {
                    // An ItemId of 0 skips all list updates, but the success events below are
                    // still raised.
                    if (dataUnlockeditem.ItemId != 0)
                    {
                        gameInfo.UnlockItems.Add(dataUnlockeditem.ItemId);
                        DataManager.newUnlockItems.Add(dataUnlockeditem.ItemId);
                        // Only the first unlocking entry with this item id is cleared, by setting
                        // its ItemId to 0; the entry and its slot stay in the list.
                        for (int i = 0; i < gameInfo.UnlockingItems.Count; i++)
                        {
                            if (gameInfo.UnlockingItems[i].ItemId == dataUnlockeditem.ItemId)
                            {
                                gameInfo.UnlockingItems[i].ItemId = 0;
                                break;
                            }
                        }

                    }
                    EventSystem.DispatchEvent(EventType.Net_UnlockedItemSuccess);
                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210211"));
                }
                break;
            case MsgHead.MsgIdS2CUnlockequipSlot:
                UnlockEquipSlotResponse dataUnlockequipSlot = UnlockEquipSlotResponse.Parser.ParseFrom(contents);
                if (dataUnlockequipSlot.RetCode == 0)
                {
                    // Searches the equip record for the response's role. If no record matches,
                    // nothing changes and no event is raised.
                    for (int i = 0; i < gameInfo.ActorEquip.Count; i++)
                    {
                        if (gameInfo.ActorEquip[i].RoleId == dataUnlockequipSlot.RoleId)
                        {
                            bool have = false;
                            // An existing slot is switched to unlocked; if absent, a new unlocked
                            // slot is appended. Either way the event carries the slot number as an
                            // int.
                            for (int j = 0; j < gameInfo.ActorEquip[i].EquipSlot.Count; j++)
                            {
                                if (gameInfo.ActorEquip[i].EquipSlot[j].Slot == dataUnlockequipSlot.Slot)
                                {
                                    have = true;
                                    gameInfo.ActorEquip[i].EquipSlot[j].LockType = LockType.Unlocked;
                                    EventSystem.DispatchEvent(EventType.Net_UnlockSlotSuccess, (int)dataUnlockequipSlot.Slot);
                                    break;
                                }
                            }
                            if (!have)
                            {
                                EquipSlot slot = new EquipSlot();
                                slot.Slot = dataUnlockequipSlot.Slot;
                                slot.LockType = LockType.Unlocked;
                                gameInfo.ActorEquip[i].EquipSlot.Add(slot);
                                EventSystem.DispatchEvent(EventType.Net_UnlockSlotSuccess, (int)dataUnlockequipSlot.Slot);
                            }
                            break;
                        }
                    }
                }
                break;
            case MsgHead.MsgIdS2CEquipitem:
                EquipItemResponse dataEquipitem = EquipItemResponse.Parser.ParseFrom(contents);
                if (dataEquipitem.RetCode == 0)
                {
                    // Targets the equip record of the currently selected role in gameInfo, not a
                    // role named in the response.
                    for (int i = 0; i < gameInfo.ActorEquip.Count; i++)
                    {
                        if (gameInfo.ActorEquip[i].RoleId == gameInfo.RoleId)
                        {
                            for (int j = 0; j < gameInfo.ActorEquip[i].EquipSlot.Count; j++)
                            {
                                // The item is written only into an existing slot; if the slot is
                                // not found, nothing changes and no event fires.
                                if (gameInfo.ActorEquip[i].EquipSlot[j].Slot == dataEquipitem.Slot)
                                {
                                    gameInfo.ActorEquip[i].EquipSlot[j].ItemId = dataEquipitem.ItemId;
                                    EventSystem.DispatchEvent(EventType.Net_EquipItemSuccess);
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
                break;
            case MsgHead.MsgIdS2CGetkey:
                GetKeyResponse dataGetkey = GetKeyResponse.Parser.ParseFrom(contents);
                if (dataGetkey.RetCode == 0)
                {
                    // The key is stored before the update event so listeners read the new count.
                    gameInfo.WorldKeys.Add(dataGetkey.KeyId);
                    EventSystem.DispatchEvent(EventType.UpdateWorldKey);
                    Singleton<WindowManager>.Instance.OpenWindow("WorldKeyView", dataGetkey.KeyId);
                }
                break;
            case MsgHead.MsgIdS2CUsekey:
                UseKeyResponse dataUsekey = UseKeyResponse.Parser.ParseFrom(contents);
                if (dataUsekey.RetCode == 0)
                {
                    // DataManager consumes the key before the run's worlds are redrawn below.
                    DataManager.OpenKey(dataUsekey.ItemId);
                    // The shrine is in the home, whose run was drawn on entering it: a key used there redraws its
                    // worlds, which the last key opens to the hidden world.
                    shortInfo.Worlds.Clear();
                    shortInfo.Worlds.Add(CommonUtil.GetRandWorlds(gameInfo.WorldLevels.ToList(), gameInfo.UsedWorldKeys.ToList()));
                    EventSystem.DispatchEvent(EventType.UpdateWorldKey);
                }
                break;
            case MsgHead.MsgIdS2CGetitem:
                GetItemResponse dataGetitem = GetItemResponse.Parser.ParseFrom(contents);
                if (dataGetitem.RetCode == 0)
                {
                    // Locked items are recorded both account-wide and in the current run; unlocked
                    // items only account-wide. Any other lock type is ignored.
                    if (dataGetitem.LockType == LockType.Locked)
                    {
                        gameInfo.LockItems.Add(dataGetitem.ItemId);
                        shortInfo.LockItems.Add(dataGetitem.ItemId);
                    }
                    else if (dataGetitem.LockType == LockType.Unlocked)
                    {
                        gameInfo.UnlockItems.Add(dataGetitem.ItemId);
                    }
                }
                break;
            case MsgHead.MsgIdS2CNotifyDiamond:
                DiamondNotify dataNotifyDiamond = DiamondNotify.Parser.ParseFrom(contents);
                // A diamond notify holds absolute totals, so both balances are overwritten rather
                // than added to.
                gameInfo.DiamondCharge = dataNotifyDiamond.DiamondCharge;
                gameInfo.DiamondReward = dataNotifyDiamond.DiamondReward;
                EventSystem.DispatchEvent(EventType.UpdateMoney);
                Debug.Log(gameInfo.DiamondReward);
                break;
            case MsgHead.MsgIdS2CRewardDiamond:
                GetDiamond dataGetdiamond = GetDiamond.Parser.ParseFrom(contents);
                // A reward message adds to the reward balance; for example 100 plus 30 gives 130.
                gameInfo.DiamondReward += dataGetdiamond.DiamondNum;
                EventSystem.DispatchEvent(EventType.UpdateMoney);
                break;
            case MsgHead.MsgIdS2CRewardLevelDiamond:
                GetDiamond diamondLevelReward = GetDiamond.Parser.ParseFrom(contents);
                // Only stores the pending level reward; no money event is raised until it is
                // collected.
                gameInfo.LevelRewardDiamond = diamondLevelReward.DiamondNum;
                break;
            case MsgHead.MsgIdS2CGetRewardLevelDiamond:
                GetDiamond getLevelRewardDiamond = GetDiamond.Parser.ParseFrom(contents);
                // Collecting moves the pending amount into the reward balance and zeroes it, so
                // the same amount cannot be added twice from this field.
                gameInfo.DiamondReward += getLevelRewardDiamond.DiamondNum;
                gameInfo.LevelRewardDiamond = 0;
                EventSystem.DispatchEvent(EventType.UpdateMoney);
                break;
            case MsgHead.MsgIdS2CRevive:
                ReviveResponse dataDivive = ReviveResponse.Parser.ParseFrom(contents);
                // Acts only on this client's own revive; responses for other user ids are ignored.
                if (dataDivive.RetCode == 0 && dataDivive.Uid == userId)
                {
                    gameInfo.IsDead = false;
                    // The revive is counted against the run by its type; any type other than ads
                    // or diamond is not counted.
                    if (dataDivive.ReviveType == ReviveType.Ads)
                    {
                        shortInfo.ReviveByAds++;
                    }
                    else if (dataDivive.ReviveType == ReviveType.Diamond)
                    {
                        shortInfo.ReviveByDiamond++;
                    }
                    // The revive is announced with the position stored at death, so
                    // GameData.myself must still exist at this point.
                    NetSend.Revive(userId, GameData.myself.diePos);
                    Singleton<WindowManager>.Instance.CloseWindow("LevelResultView");
                }
                break;
            case MsgHead.MsgIdS2CMailRead:
                ReadMailResponse dataMailRead = ReadMailResponse.Parser.ParseFrom(contents);
                // Attachments are applied only the first time a mail is read; an already-read mail
                // still raises Net_ReadMail below.
                if (dataMailRead.MailInfo.IsRead == false)
                {
                    for (int i = 0; i < dataMailRead.MailInfo.MailItems.Count; i++)
                    {
                        ItemVo itemVo;
                        // Config items are keyed by the item id as a string; attachments whose id
                        // is not in the table are skipped with no message.
                        if (ItemCFG.items.TryGetValue(dataMailRead.MailInfo.MailItems[i].ItemId.ToString(), out itemVo))
                        {
                            // Item id 1 changes no item lists here, but still shows the received
                            // message below.
                            if (itemVo.Id == 1)
                            {
                            }
                            else
                            {
                                // The item moves from locked to unlocked; the Contains checks keep
                                // the unlock list free of a second copy.
                                if (gameInfo.LockItems.Contains(itemVo.Id))
                                {
                                    gameInfo.LockItems.Remove(itemVo.Id);
                                }
                                if (!gameInfo.UnlockItems.Contains(itemVo.Id))
                                {
                                    gameInfo.UnlockItems.Add(itemVo.Id);
                                }
                                // Any unlocking entry for this item is cleared by zeroing its
                                // ItemId, as in the unlocked-item handler.
                                for (int j = 0; j < gameInfo.UnlockingItems.Count; j++)
                                {
                                    if (gameInfo.UnlockingItems[j].ItemId == itemVo.Id)
                                    {
                                        gameInfo.UnlockingItems[j].ItemId = 0;
                                        break;
                                    }
                                }
                            }
                            // One message per recognised attachment, formatting the item's
                            // localized name into the localized template.
                            EventSystem.DispatchEvent(EventType.ShowMsg, string.Format(LanguageManager.GetText("210187"), LanguageManager.GetText(itemVo.Name.ToString())));
                        }
                    }
                }
                EventSystem.DispatchEvent(EventType.Net_ReadMail, dataMailRead.MailInfo);
                break;
            case MsgHead.MsgIdS2CNotifyMailNew:
                MailNewNotify dataMailNew = MailNewNotify.Parser.ParseFrom(contents);
                // Requires mailList from a prior login.
                mailList.Add(dataMailNew.MailTitle);
                EventSystem.DispatchEvent(EventType.Net_GetNewMail);
                break;
            case MsgHead.MsgIdS2CShopBuy:
                BuyItemResponse dataShopBy = BuyItemResponse.Parser.ParseFrom(contents);
                if (dataShopBy.RetCode == 0)
                {
                    ItemUtil.BuySuccess(dataShopBy.ShopId);
                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210048"));
                }
                break;
            case MsgHead.MsgIdS2CShowMonsterkill:
                // Keeps a one-element snapshot of the current kill total in MonsterKillsTotalPre.
                gameInfo.MonsterKillsTotalPre.Clear();
                gameInfo.MonsterKillsTotalPre.Add(gameInfo.MonsterKillsTotal);
                break;
            case MsgHead.MsgIdS2CCreateroom:
                GetRoomInfoResponse dataCreateroom = GetRoomInfoResponse.Parser.ParseFrom(contents);
                if (dataCreateroom.RetCode == 0)
                {
                    roomInfo = dataCreateroom.RoomInfo;
                    // Create and enter are handled the same way; hosting is decided by comparing
                    // the room's host id with this user's id.
                    isHosting = (roomInfo.HostId == gameInfo.UserId);
                    Singleton<WindowManager>.Instance.OpenWindow("MultRoomWaitingView");
                }
                break;
            case MsgHead.MsgIdS2CEnterroom:
                GetRoomInfoResponse dataEnterroom = GetRoomInfoResponse.Parser.ParseFrom(contents);
                if (dataEnterroom.RetCode == 0)
                {
                    roomInfo = dataEnterroom.RoomInfo;
                    isHosting = (roomInfo.HostId == gameInfo.UserId);
                    Singleton<WindowManager>.Instance.OpenWindow("MultRoomWaitingView");
                }
                break;
            case MsgHead.MsgIdS2CNotifyEnterroom:
                EnterRoomNotify notifyEnterroom = EnterRoomNotify.Parser.ParseFrom(contents);
                // With no current room the user is not stored, but the update event still fires.
                if (roomInfo != null)
                {
                    for (int i = 0; i < roomInfo.UserInfos.Count; i++)
                    {
                        if (roomInfo.UserInfos[i].UserId == notifyEnterroom.UserInfo.UserId)
                        {
                            // A user already in the room ends the whole method here, so no update
                            // event is raised for the duplicate.
                            return;
                        }
                    }
                    roomInfo.UserInfos.Add(notifyEnterroom.UserInfo);
                }
                EventSystem.DispatchEvent(EventType.Net_UpdateRoomUsers);
                break;
            case MsgHead.MsgIdS2CNotifyLeaveroom:
                LeaveRoomNotify notifyLeaveroom = LeaveRoomNotify.Parser.ParseFrom(contents);
                // This client leaving drops the whole room and closes the waiting view without
                // looking at the user list.
                if (notifyLeaveroom.UserId == gameInfo.UserId)
                {
                    roomInfo = null;
                    Singleton<WindowManager>.Instance.CloseWindow("MultRoomWaitingView");
                }
                else if (roomInfo != null)
                {
                    for (int i = 0; i < roomInfo.UserInfos.Count; i++)
                    {
                        if (roomInfo.UserInfos[i].UserId == notifyLeaveroom.UserId)
                        {
                            // The first entry with the leaving id is removed; if no entry matches,
                            // nothing else happens.
                            roomInfo.UserInfos.RemoveAt(i);
                            // When the host leaves, the room is dropped for everyone left in it.
                            if (roomInfo.HostId == notifyLeaveroom.UserId)
                            {
                                roomInfo = null;
                                // In a running game this client returns home; in the waiting room
                                // it goes back to the room list view instead. Both show the same
                                // localized message.
                                if (isMultPlayer)
                                {
                                    Singleton<MapManager>.Instance.EnterHome();
                                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210097"));
                                }
                                else
                                {
                                    Singleton<WindowManager>.Instance.CloseWindow("MultRoomWaitingView");
                                    Singleton<WindowManager>.Instance.OpenWindow("MultRoomView");
                                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210097"));
                                }
                            }
                            else
                            {
                                // A non-host leaving during a game is reported per player; before
                                // the game only the user list is refreshed.
                                if (isMultPlayer)
                                {
                                    EventSystem.DispatchEvent(EventType.Net_PlayerLeave, notifyLeaveroom.UserId);
                                }
                                else
                                {
                                    EventSystem.DispatchEvent(EventType.Net_UpdateRoomUsers);
                                }
                            }
                            break;
                        }
                    }
                }
                break;
            case MsgHead.MsgIdS2CGetroominfo:
                GetRoomInfoResponse dataGetroominfo = GetRoomInfoResponse.Parser.ParseFrom(contents);
                if (dataGetroominfo.RetCode == 0)
                {
                    // A found room replaces the search result; a failure clears it and shows a
                    // message. The update event fires in both cases.
                    searchRoomInfo = dataGetroominfo.RoomInfo;
                }
                else
                {
                    searchRoomInfo = null;
                    EventSystem.DispatchEvent(EventType.ShowMsg, LanguageManager.GetText("210101"));
                }
                EventSystem.DispatchEvent(EventType.Net_UpdateSearchInfo);
                break;
            case MsgHead.MsgIdS2CNotifyGamestartReady:
                EventSystem.DispatchEvent(EventType.Net_GameStartReady);
                break;
            case MsgHead.MsgIdS2CNotifyGamestart:
                GameStartNotify dataGameStart = GameStartNotify.Parser.ParseFrom(contents);
                
                // From here the client is in a multiplayer game until a result sync clears the
                // flag.
                isMultPlayer = true;
                // The shared random code from the server becomes the random seed.
                MathUtil.SetSeed((int)dataGameStart.RandomCode);
                // Requires roomInfo from an earlier create or enter; a start with no room would
                // throw here.
                List<UserInfo> playerList = roomInfo.UserInfos.ToList();
                // Exchange sort by ascending user id, so the order does not depend on the order
                // users joined. For example ids 30, 10, 20 become 10, 20, 30.
                for (int i = 0; i < playerList.Count - 1; i++)
                {
                    for (int j = i + 1; j < playerList.Count; j++)
                    {
                        if (playerList[i].UserId > playerList[j].UserId)
                        {
                            UserInfo temp = playerList[i];
                            playerList[i] = playerList[j];
                            playerList[j] = temp;
                        }
                    }
                }
                // Indices start at 1 and follow the sorted order: with ids 10, 20, 30 they get 1,
                // 2 and 3.
                int index = 1;
                
                // The previous game's actors are dropped before the new ones are added, so Add
                // does not meet a leftover key.
                actorDatas.Clear();
                for (int i = 0; i < playerList.Count; i++)
                {
                    // This client's own entry is GameData.myData, the data that pickups, accessories and the HUD use.
                    ActorData data = playerList[i].UserId == userId ? GameData.myData : new ActorData(playerList[i].RoleId);
                    // For this client's own entry the index and equipment are written into
                    // GameData.myData itself.
                    data.index = index++;
                    data.UpdateEquip(playerList[i].ActorEquip);

                    actorDatas.Add(playerList[i].UserId, data);
                }
                
                // Called after every player's equipment has been applied.
                GameData.FreshNewAccessorys();

                if (roomInfo.RoomMode == RoomMode.Story)
                {
                    for (int i = 0; i < roomInfo.UserInfos.Count; i++)
                    {
                        // The story run uses the host's unlocked items, used keys and world
                        // levels, not this client's gameInfo.
                        if (roomInfo.UserInfos[i].UserId == roomInfo.HostId)
                        {
                            shortInfo.Worlds.Clear();
                            unlockItems = roomInfo.UserInfos[i].UnlockItems.ToList();
                            usedWorldKeys = roomInfo.UserInfos[i].UsedWorldKeys.ToList();
                            worldLevels = roomInfo.UserInfos[i].WorldLevels.ToList();
                            // Worlds are drawn after the seed was set above, from the host's lists
                            // copied into the static fields.
                            shortInfo.Worlds.Add(CommonUtil.GetRandWorlds(worldLevels, usedWorldKeys));
                            break;
                        }
                    }
                    // A story game always starts at map 1, level 1, world 1, world level 1.
                    Singleton<MapManager>.Instance.EnterScene(1, 1, 1, (uint)1);
                }
                else if (roomInfo.RoomMode == RoomMode.Challenge)
                {
                    // Any mode other than story, challenge or arena enters no scene.
                    Singleton<MapManager>.Instance.EnterChallenge();
                }
                else if (roomInfo.RoomMode == RoomMode.Arena)
                {
                    Singleton<MapManager>.Instance.EnterArena();
                }
                break;
            case MsgHead.MsgIdS2CNotifyGameend:
                // The room is dropped before going home; isMultPlayer is left as it is here.
                roomInfo = null;
                Singleton<MapManager>.Instance.EnterHome();
                break;
            case MsgHead.MsgIdS2CSynmsg:
                SynRequest synMsg=SynRequest.Parser.ParseFrom(contents);
                // The inner sync bytes replace the outer packet in byteBuffer, so the outer packet
                // cannot be read after this call.
                SynMsg(synMsg.Contents.ToByteArray());
                break;
        }
    }

    /// <summary>
    /// Decodes one sync payload: a short sync type followed by fields in the order each case reads
    /// them. Most cases find the target by key with SceneBase.Find and skip it if missing or of the
    /// wrong type, leaving unread bytes that the next SetBytes discards.
    /// </summary>
    static void SynMsg(byte[] bytes)
    {
        byteBuffer.SetBytes(bytes);
        SynType synType = (SynType)byteBuffer.ReadShort();
        switch (synType)
        {
            case SynType.EnterScene:

                // Debounce: a scene change is accepted only when more than 2 seconds have passed
                // since the last accepted one; later ones in that window are dropped unread.
                if (Time.time > enterSceneTime)
                {
                    enterSceneTime = Time.time + 2f;
                    uint mapId = byteBuffer.ReadUInt();
                    uint level = byteBuffer.ReadUInt();
                    uint world = byteBuffer.ReadUInt();
                    uint worldLevel = byteBuffer.ReadUInt();
                    int randCode = byteBuffer.ReadInt();
                    // The seed is set before entering, so the scene is built from the shared
                    // random code.
                    MathUtil.SetSeed(randCode);
                    // If the config has no entry for the next world at this level, the boss scene
                    // is entered. For example level 2, world 3 looks up "2_4"; if it is absent,
                    // EnterBoss(mapId, 2, 3) runs.
                    if (!WorldLevelCFG.items.ContainsKey(level + "_" + (world + 1)))
                    {
                        Singleton<MapManager>.Instance.EnterBoss(mapId, level, world);
                    }
                    else
                    {
                        Singleton<MapManager>.Instance.EnterScene(mapId, level, world, worldLevel);
                    }
                }
                break;
            case SynType.CreateMonster:
                uint mapId1 = byteBuffer.ReadUInt();
                uint monsterid = byteBuffer.ReadUInt();
                float x1 = byteBuffer.ReadFloat();
                float y1 = byteBuffer.ReadFloat();
                // Field order matters: map, monster, x, y, camp, param, generator, AI id,
                // duration, each read in sequence.
                CampType camp1 = (CampType)byteBuffer.ReadInt();
                int param = byteBuffer.ReadInt();
                uint generatorId = byteBuffer.ReadUInt();
                uint aiId = byteBuffer.ReadUInt();
                float duration=byteBuffer.ReadFloat();
                // Monsters are created with a fresh ActorData built from the monster id and 1.
                Singleton<MapManager>.Instance.CreateActor(mapId1, new ActorData(monsterid, 1u), new Vector2(x1, y1), camp1, param, generatorId,
                    aiId, duration);
                break;
            case SynType.CreateDropBox:
                uint key=byteBuffer.ReadUInt();
                uint dropBoxId=byteBuffer.ReadUInt();
                // Drop box positions arrive as ints, while drop item positions below arrive as
                // floats.
                int x = byteBuffer.ReadInt();
                int y = byteBuffer.ReadInt();
                Singleton<MapManager>.Instance.CreateDropBoxLocal(key,dropBoxId,new Vector2(x,y));
                break;
            case SynType.CreateDropItem:
                uint keyDropItem=byteBuffer.ReadUInt();
                uint dropId=byteBuffer.ReadUInt(); 
                uint itemIDDropItem = byteBuffer.ReadUInt();
                float xDropitem = byteBuffer.ReadFloat();
                float yDropitem = byteBuffer.ReadFloat();
                Singleton<MapManager>.Instance.CreateDropItemLocal(keyDropItem,dropId,itemIDDropItem,new Vector2(xDropitem,yDropitem));
                break;
            case SynType.DestroyItem:
                uint keyDestroy = byteBuffer.ReadUInt();
                SceneBase destroySceneBase=SceneBase.Find(keyDestroy);
                if (destroySceneBase != null)
                {
                    // Destroys the whole game object of the keyed scene object, whatever its type.
                    UnityEngine.Object.Destroy(destroySceneBase.gameObject);
                }
                break;
            case SynType.AddHp:
                uint keyAddHp = byteBuffer.ReadUInt();
                SceneBase addHpSceneBase=SceneBase.Find(keyAddHp);
                if (addHpSceneBase != null && addHpSceneBase is Actor)
                {
                    uint hp=byteBuffer.ReadUInt();
                    // Only raises HP: current 50 and received 80 sets 80, while received 30 is
                    // ignored.
                    if ((addHpSceneBase as Actor).actorData.currHp < hp)
                    {
                        (addHpSceneBase as Actor).actorData.currHp = hp;
                        (addHpSceneBase as Actor).UpdateHp();
                    }
                }
                break;
            case SynType.ReduceHp:
                uint keyReduceHp = byteBuffer.ReadUInt();
                SceneBase reduceHpSceneBase=SceneBase.Find(keyReduceHp);
                if (reduceHpSceneBase != null && reduceHpSceneBase is Actor)
                {
                    uint hp=byteBuffer.ReadUInt();
                    // Only lowers HP: current 50 and received 30 sets 30, while received 80 is
                    // ignored.
                    if ((reduceHpSceneBase as Actor).actorData.currHp > hp)
                    {
                        (reduceHpSceneBase as Actor).actorData.currHp = hp;
                        (reduceHpSceneBase as Actor).UpdateHp();
                    }
                }
                break;
            case SynType.CurrEnergy:
                uint keyCurrEnergy = byteBuffer.ReadUInt();
                SceneBase sceneBaseCurrEnergy=SceneBase.Find(keyCurrEnergy);
                if (sceneBaseCurrEnergy != null && sceneBaseCurrEnergy is Actor)
                {
                    (sceneBaseCurrEnergy as Actor).actorData.currSpValue = byteBuffer.ReadUInt();
                    (sceneBaseCurrEnergy as Actor).UpdateEnergy();
                }
                break;
            case SynType.MoveStatus:
                uint keyMoveStatus = byteBuffer.ReadUInt();
                // The entity keyed by this client's own user id is skipped, so its move state is
                // not overwritten by sync.
                if (userId != keyMoveStatus)
                {
                    SceneBase sceneBaseMoveStatus=SceneBase.Find(keyMoveStatus);
                    if (sceneBaseMoveStatus != null && sceneBaseMoveStatus is Player)
                    { 
                        (sceneBaseMoveStatus as Player).moveStatus = byteBuffer.ReadBool();
                        // Dead players keep the new flag but are not re-animated.
                        if(!(sceneBaseMoveStatus as Player).isDead)
                        { 
                            (sceneBaseMoveStatus as Player).UpdateAnimation();
                        }
                    }
                }
                break;
            case SynType.AttackStatus:
                uint keyAttackStatus = byteBuffer.ReadUInt();
                if (userId != keyAttackStatus)
                {
                    SceneBase sceneBaseAttackStatus=SceneBase.Find(keyAttackStatus);
                    if (sceneBaseAttackStatus != null && sceneBaseAttackStatus is Player)
                    {
                        (sceneBaseAttackStatus as Player).attackStatus = byteBuffer.ReadBool();
                        if(!(sceneBaseAttackStatus as Player).isDead)
                        { 
                            (sceneBaseAttackStatus as Player).UpdateAnimation();
                        }
                    }
                }
                break;
            case SynType.AttackDirect:
                uint keyAttackDirect = byteBuffer.ReadUInt();
                SceneBase sceneBaseAttackDirect=SceneBase.Find(keyAttackDirect);
                if (sceneBaseAttackDirect != null && sceneBaseAttackDirect is Player)
                {
                    (sceneBaseAttackDirect as Player).attackDirect = new Vector2(byteBuffer.ReadFloat(), byteBuffer.ReadFloat());
                    (sceneBaseAttackDirect as Player).UpdateMagicDirect((sceneBaseAttackDirect as Player).attackDirect);
                }
                break;
            case SynType.MoveTo:
                uint keyMoveTo = byteBuffer.ReadUInt();
                SceneBase sceneBaseMoveTo=SceneBase.Find(keyMoveTo);
                if (sceneBaseMoveTo != null && sceneBaseMoveTo is Actor)
                {
                    (sceneBaseMoveTo as Actor).movement.Move(new Vector2(byteBuffer.ReadFloat(), byteBuffer.ReadFloat()));
                }
                break;
            case SynType.FlyTo:
                uint keyFlyTo = byteBuffer.ReadUInt();
                SceneBase sceneBaseFlyTo=SceneBase.Find(keyFlyTo);
                if (sceneBaseFlyTo != null && sceneBaseFlyTo is Actor)
                {
                    (sceneBaseFlyTo as Actor).movement.Fly(new Vector2(byteBuffer.ReadFloat(), byteBuffer.ReadFloat()));
                }
                break;
            case SynType.TransformSyn:
                uint keyTransinfo = byteBuffer.ReadUInt();
                // Skips this client's own entity; for others, the update applies only when the
                // sender's world level matches the current one.
                if (userId != keyTransinfo)
                {
                    SceneBase sceneBaseTransinfo=SceneBase.Find(keyTransinfo);
                    if (sceneBaseTransinfo != null && sceneBaseTransinfo is Actor)
                    {
                        // On a world level mismatch the position and direction floats stay unread
                        // and nothing moves.
                        var worldlevel = byteBuffer.ReadInt();
                        if (worldlevel == Singleton<MapManager>.Instance.currWorldLevel)
                        {
                            var px = byteBuffer.ReadFloat();
                            var py = byteBuffer.ReadFloat();
                            // Position becomes the actor's destination, not its transform
                            // position; the float is used as the Y rotation angle.
                            var dir = byteBuffer.ReadFloat();
                            (sceneBaseTransinfo as Actor).destination = new Vector2(px, py);
                            (sceneBaseTransinfo as Actor).transform.eulerAngles = new Vector3(0, dir, 0);
                        }
                    }
                }
                break;
            case SynType.Revive:
                uint keyRevice = byteBuffer.ReadUInt();
                SceneBase sceneBaseRevice = SceneBase.Find(keyRevice);
                if (sceneBaseRevice != null && sceneBaseRevice is Actor)
                {
                    (sceneBaseRevice as Actor).Revive(new Vector2(byteBuffer.ReadFloat(), byteBuffer.ReadFloat()));
                }
                break;
            case SynType.DamageDie:
                uint keyDamageDie = byteBuffer.ReadUInt();
                SceneBase sceneBaseDamageDie=SceneBase.Find(keyDamageDie);
                // Position is set and HP zeroed before DamageDie is called, so the death runs at
                // the synced spot with a zeroed health display.
                if (sceneBaseDamageDie != null && sceneBaseDamageDie is Actor)
                {
                    (sceneBaseDamageDie as Actor).transform.position = new Vector2(byteBuffer.ReadFloat(), byteBuffer.ReadFloat());
                    (sceneBaseDamageDie as Actor).actorData.currHp = 0;
                    (sceneBaseDamageDie as Actor).UpdateHp();
                    (sceneBaseDamageDie as Actor).DamageDie();
                }
                break;
            case SynType.Trans:
                uint keyTrans = byteBuffer.ReadUInt();
                int level1 = byteBuffer.ReadInt();
                int world1 = byteBuffer.ReadInt();
                ItemUtil.Trans(keyTrans, level1, world1);
                break;
            case SynType.ResetLevel:
                // Uses the same 2-second window as EnterScene, so a reset arriving right after a
                // scene change is dropped.
                if (Time.time > enterSceneTime)
                {
                    int code = byteBuffer.ReadInt();
                    ItemUtil.ResetLevel(code);
                }
                break;
            case SynType.AddBuff:
                uint keyAddBuf = byteBuffer.ReadUInt();
                // Buff and owner ids arrive as strings here, while DeleteBuff reads the buff id as
                // a uint.
                string buffId = byteBuffer.ReadString();
                string ownId = byteBuffer.ReadString();
                ItemUtil.AddBuff(keyAddBuf, buffId, ownId);
                break;
            case SynType.DeleteBuff:
                uint keyDelBuf = byteBuffer.ReadUInt();
                uint buffIdDel = byteBuffer.ReadUInt();
                ItemUtil.DeleteBuff(keyDelBuf, buffIdDel);
                break;
            case SynType.OpenDropBox:
                uint keyOpenBox=byteBuffer.ReadUInt();
                SceneBase sceneBaseOpenBox=SceneBase.Find(keyOpenBox);
                // Only drop items can be opened; other scene objects with this key are ignored.
                if (sceneBaseOpenBox != null && sceneBaseOpenBox is DropItem)
                {
                    (sceneBaseOpenBox as DropItem).OpenBox();
                }
                break;
            case SynType.UseMagic:
                uint keyUseMagic = byteBuffer.ReadUInt();
                SceneBase sceneBase=SceneBase.Find(keyUseMagic);
                if (sceneBase != null && sceneBase is Actor)
                {
                    string useMagicId = byteBuffer.ReadString();
                    bool useMagicPerfect = byteBuffer.ReadBool();
                    // Skill ids missing from the skill config are ignored after both fields are
                    // read.
                    if (SkillLevelCFG.items.ContainsKey(useMagicId))
                    {
                        SkillManager.UseMagic(sceneBase as Actor, SkillLevelCFG.items[useMagicId],
                            useMagicPerfect);
                    }
                }
                break;
            case SynType.TriggerMagic:
                uint key1 = byteBuffer.ReadUInt();
                SceneBase sceneBase1=SceneBase.Find(key1);
                if (sceneBase1 != null && sceneBase1 is Actor)
                {
                    // Reads a uint skill id and then an int trigger type, in argument order.
                    SkillManager.TriggerSkill(sceneBase1 as Actor, byteBuffer.ReadUInt(),
                        (TriggerSkillType)byteBuffer.ReadInt());
                }
                break;
            case SynType.ClearMagic:
                uint keyClearMagic = byteBuffer.ReadUInt();
                SceneBase sceneBaseClearMagic=SceneBase.Find(keyClearMagic);
                if (sceneBaseClearMagic != null && sceneBaseClearMagic is Actor)
                {
                    (sceneBaseClearMagic as Actor).ClearMagic();
                }
                break;
            case SynType.AiuseMagic:
                uint keyAiUseMagic = byteBuffer.ReadUInt();
                SceneBase sceneBaseAiUseMagic=SceneBase.Find(keyAiUseMagic);
                if (sceneBaseAiUseMagic != null && sceneBaseAiUseMagic is Actor)
                {
                    // Payload order: skill name, target key, direction x and y, position x and y,
                    // perfect flag.
                    string magicName = byteBuffer.ReadString();
                    uint targetKey = byteBuffer.ReadUInt();
                    Vector2 direct = new Vector2(byteBuffer.ReadFloat(), byteBuffer.ReadFloat());
                    Vector2 position = new Vector2(byteBuffer.ReadFloat(), byteBuffer.ReadFloat());
                    bool perfect = byteBuffer.ReadBool();
                    
                    (sceneBaseAiUseMagic as Actor).movement.Stop();
                    (sceneBaseAiUseMagic as Actor).targetObject = SceneBase.Find(targetKey) as Actor;
                    (sceneBaseAiUseMagic as Actor).UpdateDirect(direct);
                    (sceneBaseAiUseMagic as Actor).transform.position = position;
                    
                    if (SkillLevelCFG.items.ContainsKey(magicName))
                    {
                        SkillManager.UseMagic(sceneBaseAiUseMagic as Actor, SkillLevelCFG.items[magicName],
                            perfect);
                    }
                }
                break;
            case SynType.GainAdecoration:
                uint keyGainADecoration = byteBuffer.ReadUInt();
                SceneBase sceneBaseGainADecoration=SceneBase.Find(keyGainADecoration);
                if (sceneBaseGainADecoration != null && sceneBaseGainADecoration is Player)
                {
                    (sceneBaseGainADecoration as Player).GainADecoration(byteBuffer.ReadUInt());
                }
                break;
            case SynType.AbandonAdecoration:
                uint keyAbandonADecoration = byteBuffer.ReadUInt();
                SceneBase sceneBaseAbandonADecoration=SceneBase.Find(keyAbandonADecoration);
                if (sceneBaseAbandonADecoration != null && sceneBaseAbandonADecoration is Player)
                {
                    (sceneBaseAbandonADecoration as Player).AbandonADecoration(byteBuffer.ReadUInt());
                }
                break;
            case SynType.ArenaScore:
                uint keyArenaScore = byteBuffer.ReadUInt();
                // The score is read before the lookup, so the event is raised even when the player
                // is not found.
                uint arenaScore = byteBuffer.ReadUInt();
                SceneBase sceneBaseArenaScore=SceneBase.Find(keyArenaScore);
                if (sceneBaseArenaScore != null && sceneBaseArenaScore is Player)
                {
                    (sceneBaseArenaScore as Player).actorData.arenaScore = arenaScore;
                }
                // Listeners receive an object array of key then score, both uint.
                EventSystem.DispatchEvent(EventType.UpdateArenaScore, new object[] { keyArenaScore, arenaScore });
                break;
            case SynType.StoryOver:
                // Each game-over sync clears the multiplayer flag and closes every window before
                // showing its result view.
                isMultPlayer = false;
                Singleton<WindowManager>.Instance.CloseAllWindow();
                // A story game over always opens the result view with the fail result.
                Singleton<WindowManager>.Instance.OpenWindow("LevelResultDetailView", LevelResultEnum.Fail);
                break;
            case SynType.ArenaOver:
                isMultPlayer = false;
                Singleton<WindowManager>.Instance.CloseAllWindow();
                Singleton<WindowManager>.Instance.OpenWindow("ArenaResultView");
                break;
            case SynType.ChallengeResult:
                isMultPlayer = false;
                Singleton<WindowManager>.Instance.CloseAllWindow();
                // The challenge result view gets a bool read from the payload.
                Singleton<WindowManager>.Instance.OpenWindow("ChallengeResultView",byteBuffer.ReadBool());
                break;
            case SynType.MoveTeleport:
                var useKey = byteBuffer.ReadUInt();
                var pox = byteBuffer.ReadFloat();
                var poy = byteBuffer.ReadFloat();
                int level2 = byteBuffer.ReadInt();
                bool open = byteBuffer.ReadBool();
                // Listeners receive an object array in the order key, position, level, open flag.
                EventSystem.DispatchEvent(EventType.MoveTeleport, new object[] { useKey, new Vector2(pox, poy), level2, open });
                break;
            case SynType.PlayerAnimation:
                uint animationKey = byteBuffer.ReadUInt();
                SceneBase sceneBaseAnimation=SceneBase.Find(animationKey);
                if (sceneBaseAnimation != null && sceneBaseAnimation is Actor)
                {
                    (sceneBaseAnimation as Actor).animationManager.Play(byteBuffer.ReadString());
                }
                break;
            case SynType.RemoveMinic:
                var thkey = byteBuffer.ReadUInt();
                EventSystem.DispatchEvent(EventType.RemoveMinic, thkey);
                break;
            case SynType.SetImmune:
                uint immuneKey = byteBuffer.ReadUInt();
                SceneBase sceneBaseImmune=SceneBase.Find(immuneKey);
                if (sceneBaseImmune != null && sceneBaseImmune is Actor)
                {
                    (sceneBaseImmune as Actor).isImmune = byteBuffer.ReadBool();
                }
                break;
            case SynType.BossRoar:
                // Each World3Boss sync carries key, x, y and Y angle; the boss is snapped to that
                // pose before the action runs. The angles are read even when the boss is not
                // found.
                uint bossKey = byteBuffer.ReadUInt();
                float bpx = byteBuffer.ReadFloat();
                float bpy = byteBuffer.ReadFloat();
                float bey = byteBuffer.ReadFloat();
                SceneBase sceneBaseBossRoar = SceneBase.Find(bossKey);
                if (sceneBaseBossRoar != null && sceneBaseBossRoar is World3Boss)
                {
                    (sceneBaseBossRoar as World3Boss).transform.position = new Vector3(bpx, bpy);
                    (sceneBaseBossRoar as World3Boss).transform.eulerAngles = new Vector3(0, bey, 0);
                    (sceneBaseBossRoar as World3Boss).BossRoar();
                }
                break;
            case SynType.BossGainElement:
                uint bossGainElementKey = byteBuffer.ReadUInt();
                float bgepx = byteBuffer.ReadFloat();
                float bgepy = byteBuffer.ReadFloat();
                float bgebey = byteBuffer.ReadFloat();
                SceneBase sceneBaseBossGainElement = SceneBase.Find(bossGainElementKey);
                if (sceneBaseBossGainElement != null && sceneBaseBossGainElement is World3Boss)
                {
                    (sceneBaseBossGainElement as World3Boss).transform.position = new Vector3(bgepx, bgepy);
                    (sceneBaseBossGainElement as World3Boss).transform.eulerAngles = new Vector3(0, bgebey, 0);
                    (sceneBaseBossGainElement as World3Boss).BossGainElement();
                }
                break;
            case SynType.BossDizzy:
                uint bossDizzyKey = byteBuffer.ReadUInt();
                float bdpx = byteBuffer.ReadFloat();
                float bdpy = byteBuffer.ReadFloat();
                float bdey = byteBuffer.ReadFloat();
                SceneBase sceneBaseBossDizzy = SceneBase.Find(bossDizzyKey);
                if (sceneBaseBossDizzy != null && sceneBaseBossDizzy is World3Boss)
                {
                    (sceneBaseBossDizzy as World3Boss).transform.position = new Vector3(bdpx, bdpy);
                    (sceneBaseBossDizzy as World3Boss).transform.eulerAngles = new Vector3(0, bdey, 0);
                    (sceneBaseBossDizzy as World3Boss).BossDizzy();
                }
                break;
            case SynType.BossReadyFourAttack:
                uint bossRAFAKey = byteBuffer.ReadUInt();
                float rafapx = byteBuffer.ReadFloat();
                float rafapy = byteBuffer.ReadFloat();
                float rafaey = byteBuffer.ReadFloat();
                SceneBase sceneBaseBossReadyFourAttack = SceneBase.Find(bossRAFAKey);
                if (sceneBaseBossReadyFourAttack != null && sceneBaseBossReadyFourAttack is World3Boss)
                {
                    (sceneBaseBossReadyFourAttack as World3Boss).transform.position = new Vector3(rafapx, rafapy);
                    (sceneBaseBossReadyFourAttack as World3Boss).transform.eulerAngles = new Vector3(0, rafaey, 0);
                    (sceneBaseBossReadyFourAttack as World3Boss).BossReadyFourAttack();
                }
                break;
            case SynType.BossDisappear:
                uint bossDisappearKey = byteBuffer.ReadUInt();
                float bdepx = byteBuffer.ReadFloat();
                float bdepy = byteBuffer.ReadFloat();
                float bdeey = byteBuffer.ReadFloat();
                SceneBase sceneBaseBossDisappear = SceneBase.Find(bossDisappearKey);
                if (sceneBaseBossDisappear != null && sceneBaseBossDisappear is World3Boss)
                {
                    (sceneBaseBossDisappear as World3Boss).transform.position = new Vector3(bdepx, bdepy);
                    (sceneBaseBossDisappear as World3Boss).transform.eulerAngles = new Vector3(0, bdeey, 0);
                    (sceneBaseBossDisappear as World3Boss).BossDisappear();
                }
                break;
            case SynType.BossTurnOver:
                uint bossTurnOverKey = byteBuffer.ReadUInt();
                float btopx = byteBuffer.ReadFloat();
                float btopy = byteBuffer.ReadFloat();
                float btoey = byteBuffer.ReadFloat();
                SceneBase sceneBaseBossTurnOver = SceneBase.Find(bossTurnOverKey);
                if (sceneBaseBossTurnOver != null && sceneBaseBossTurnOver is World3Boss)
                {
                    (sceneBaseBossTurnOver as World3Boss).transform.position = new Vector3(btopx, btopy);
                    (sceneBaseBossTurnOver as World3Boss).transform.eulerAngles = new Vector3(0, btoey, 0);
                    (sceneBaseBossTurnOver as World3Boss).BossTurnOver();
                }
                break;
            case SynType.BossBreak:
                uint bossBreakKey = byteBuffer.ReadUInt();
                // BossBreak carries only the key, with no pose.
                SceneBase sceneBaseBossBreak = SceneBase.Find(bossBreakKey);
                if (sceneBaseBossBreak != null && sceneBaseBossBreak is World3Boss)
                {
                    (sceneBaseBossBreak as World3Boss).BossBreak();
                }
                break;
            case SynType.ShowWeather:
                uint bossShowWeatherKey = byteBuffer.ReadUInt();
                SceneBase sceneBaseShowWeather = SceneBase.Find(bossShowWeatherKey);
                if (sceneBaseShowWeather != null && sceneBaseShowWeather is HiddenBoss)
                {
                    (sceneBaseShowWeather as HiddenBoss).ShowWeather(byteBuffer.ReadBool(), byteBuffer.ReadBool(), byteBuffer.ReadBool());
                }
                break;
            case SynType.ChooseWeather:
                uint bossChooseWeatherKey = byteBuffer.ReadUInt();
                SceneBase sceneBaseChooseWeather = SceneBase.Find(bossChooseWeatherKey);
                if (sceneBaseChooseWeather != null && sceneBaseChooseWeather is HiddenBoss)
                {
                    (sceneBaseChooseWeather as HiddenBoss).ChooseWeather(byteBuffer.ReadUInt());
                }
                break;
            case SynType.Stop:
                uint stopKey = byteBuffer.ReadUInt();
                SceneBase sceneBaseStop = SceneBase.Find(stopKey);
                if (sceneBaseStop != null && sceneBaseStop is Actor)
                {
                    (sceneBaseStop as Actor).movement.Stop();
                }
                break;
            case SynType.ShowDropDie:
                uint dropDieKey = byteBuffer.ReadUInt();
                // Skips this client's own entity; others show the drop-death at the synced x, y
                // with z 0.
                if (userId != dropDieKey)
                {
                    SceneBase sceneBaseDropDie = SceneBase.Find(dropDieKey);
                    if (sceneBaseDropDie != null && sceneBaseDropDie is Player)
                    {
                        (sceneBaseDropDie as Player).ShowDropDie(new Vector3(byteBuffer.ReadFloat(), byteBuffer.ReadFloat(),0));
                    }
                }
                break;
        }
    }
}
