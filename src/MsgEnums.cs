/*
 * Protocol enums cover client–server traffic: message identifiers, sync event kinds, heartbeat
 * direction, lock state, login platform, revive method and room mode. Each member carries
 * Google.Protobuf's OriginalName attribute, which keeps the schema spelling, such as
 * MSG_ID_C2S_LOGIN, beside the C# identifier. Protobuf reflection and JSON formatting report that
 * text rather than the C# name. Every enum has a zero member, so under proto3 defaults a field
 * never set on the wire reads back as that member.
 */
using Google.Protobuf.Reflection;

/// <summary>
/// An absent heartbeat type reads as ToClient (0).
/// </summary>
public enum HeartBeatType
{
    [OriginalName("ToClient")] ToClient = 0,
    [OriginalName("ToServer")] ToServer = 1,
}

/// <summary>
/// Locked is 0, so an unset lock field reads as locked.
/// </summary>
public enum LockType
{
    [OriginalName("Locked")] Locked = 0,
    [OriginalName("Unlocked")] Unlocked = 1,
}

/// <summary>
/// A request and its reply share a name, with the reply one above the request, as C2S_LOGIN 1 and
/// S2C_LOGIN 2. Parity does not give direction, though: 27 and 43 are server notices and 46 is a
/// client request.
/// </summary>
public enum MsgHead
{
    [OriginalName("MSG_ID_NULL")] MsgIdNull = 0,
    [OriginalName("MSG_ID_C2S_LOGIN")] MsgIdC2SLogin = 1,
    [OriginalName("MSG_ID_S2C_LOGIN")] MsgIdS2CLogin = 2,
    [OriginalName("MSG_ID_C2S_HEART_BEAT")] MsgIdC2SHeartBeat = 3,
    [OriginalName("MSG_ID_S2C_HEART_BEAT")] MsgIdS2CHeartBeat = 4,
    [OriginalName("MSG_ID_C2S_UNLOCKROLE")] MsgIdC2SUnlockrole = 5,
    [OriginalName("MSG_ID_S2C_UNLOCKROLE")] MsgIdS2CUnlockrole = 6,
    [OriginalName("MSG_ID_C2S_CHANGEROLE")] MsgIdC2SChangerole = 7,
    [OriginalName("MSG_ID_S2C_CHANGEROLE")] MsgIdS2CChangerole = 8,
    [OriginalName("MSG_ID_C2S_GETITEM")] MsgIdC2SGetitem = 9,
    [OriginalName("MSG_ID_S2C_GETITEM")] MsgIdS2CGetitem = 10,
    [OriginalName("MSG_ID_C2S_UNLOCKINGITEM")] MsgIdC2SUnlockingitem = 11,
    [OriginalName("MSG_ID_S2C_UNLOCKINGITEM")] MsgIdS2CUnlockingitem = 12,
    [OriginalName("MSG_ID_C2S_UNLOCKEDITEM")] MsgIdC2SUnlockeditem = 13,
    [OriginalName("MSG_ID_S2C_UNLOCKEDITEM")] MsgIdS2CUnlockeditem = 14,
    [OriginalName("MSG_ID_C2S_UNLOCKEQUIP_SLOT")] MsgIdC2SUnlockequipSlot = 15,
    [OriginalName("MSG_ID_S2C_UNLOCKEQUIP_SLOT")] MsgIdS2CUnlockequipSlot = 16,
    [OriginalName("MSG_ID_C2S_EQUIPITEM")] MsgIdC2SEquipitem = 17,
    [OriginalName("MSG_ID_S2C_EQUIPITEM")] MsgIdS2CEquipitem = 18,
    [OriginalName("MSG_ID_C2S_USEKEY")] MsgIdC2SUsekey = 19,
    [OriginalName("MSG_ID_S2C_USEKEY")] MsgIdS2CUsekey = 20,
    [OriginalName("MSG_ID_C2S_REVIVE")] MsgIdC2SRevive = 21,
    [OriginalName("MSG_ID_S2C_REVIVE")] MsgIdS2CRevive = 22,
    [OriginalName("MSG_ID_C2S_SHOP_BUY")] MsgIdC2SShopBuy = 23,
    [OriginalName("MSG_ID_S2C_SHOP_BUY")] MsgIdS2CShopBuy = 24,
    [OriginalName("MSG_ID_C2S_MAIL_READ")] MsgIdC2SMailRead = 25,
    [OriginalName("MSG_ID_S2C_MAIL_READ")] MsgIdS2CMailRead = 26,
    [OriginalName("MSG_ID_S2C_NOTIFY_MAIL_NEW")] MsgIdS2CNotifyMailNew = 27,
    /// <summary>
    /// 28, 30 and 32 are unused, and SetShortInfo and GuideOver have no reply member.
    /// </summary>
    [OriginalName("MSG_ID_C2S_SETSHORTINFO")] MsgIdC2SSetshortinfo = 29,
    [OriginalName("MSG_ID_C2S_GUIDEOVER")] MsgIdC2SGuideover = 31,
    /// <summary>
    /// The schema name ends in mixed-case GETKey, unlike its neighbours, so lookups by text must
    /// match that exact spelling.
    /// </summary>
    [OriginalName("MSG_ID_C2S_GETKey")] MsgIdC2SGetkey = 33,
    [OriginalName("MSG_ID_S2C_GETKey")] MsgIdS2CGetkey = 34,
    [OriginalName("MSG_ID_C2S_SHOW_MONSTERKILL")] MsgIdC2SShowMonsterkill = 35,
    [OriginalName("MSG_ID_S2C_SHOW_MONSTERKILL")] MsgIdS2CShowMonsterkill = 36,
    [OriginalName("MSG_ID_C2S_REWARD_DIAMOND")] MsgIdC2SRewardDiamond = 37,
    [OriginalName("MSG_ID_S2C_REWARD_DIAMOND")] MsgIdS2CRewardDiamond = 38,
    [OriginalName("MSG_ID_C2S_REWARD_LEVEL_DIAMOND")] MsgIdC2SRewardLevelDiamond = 39,
    [OriginalName("MSG_ID_S2C_REWARD_LEVEL_DIAMOND")] MsgIdS2CRewardLevelDiamond = 40,
    [OriginalName("MSG_ID_C2S_GET_REWARD_LEVEL_DIAMOND")] MsgIdC2SGetRewardLevelDiamond = 41,
    [OriginalName("MSG_ID_S2C_GET_REWARD_LEVEL_DIAMOND")] MsgIdS2CGetRewardLevelDiamond = 42,
    [OriginalName("MSG_ID_S2C_NOTIFY_DIAMOND")] MsgIdS2CNotifyDiamond = 43,
    /// <summary>
    /// 44 is unused; from here the request-odd pattern breaks, with AddFlag at 46 and 47.
    /// </summary>
    [OriginalName("MSG_ID_C2S_PLAYERDIE")] MsgIdC2SPlayerdie = 45,
    [OriginalName("MSG_ID_C2S_ADDFLAG")] MsgIdC2SAddflag = 46,
    [OriginalName("MSG_ID_S2C_ADDFLAG")] MsgIdS2CAddflag = 47,
    /// <summary>
    /// Room messages use 101–113, server-pushed room notices 200–204, and in-game sync 301–302.
    /// </summary>
    [OriginalName("MSG_ID_C2S_CREATEROOM")] MsgIdC2SCreateroom = 101,
    [OriginalName("MSG_ID_S2C_CREATEROOM")] MsgIdS2CCreateroom = 102,
    /// <summary>
    /// FastEnterRoom has no reply at 104; LeaveRoom (109), GameStartReady (111) and GameEnd (113)
    /// likewise have none.
    /// </summary>
    [OriginalName("MSG_ID_C2S_FASTENTERROOM")] MsgIdC2SFastenterroom = 103,
    [OriginalName("MSG_ID_C2S_ENTERROOM")] MsgIdC2SEnterroom = 105,
    [OriginalName("MSG_ID_S2C_ENTERROOM")] MsgIdS2CEnterroom = 106,
    [OriginalName("MSG_ID_C2S_GETROOMINFO")] MsgIdC2SGetroominfo = 107,
    [OriginalName("MSG_ID_S2C_GETROOMINFO")] MsgIdS2CGetroominfo = 108,
    [OriginalName("MSG_ID_C2S_LEAVEROOM")] MsgIdC2SLeaveroom = 109,
    [OriginalName("MSG_ID_C2S_GAMESTARTR_READY")] MsgIdC2SGamestartrReady = 111,
    [OriginalName("MSG_ID_C2S_GAMEEND")] MsgIdC2SGameend = 113,
    [OriginalName("MSG_ID_S2C_NOTIFY_ENTERROOM")] MsgIdS2CNotifyEnterroom = 200,
    [OriginalName("MSG_ID_S2C_NOTIFY_LEAVEROOM")] MsgIdS2CNotifyLeaveroom = 201,
    [OriginalName("MSG_ID_S2C_NOTIFY_GAMESTART_READY")] MsgIdS2CNotifyGamestartReady = 202,
    [OriginalName("MSG_ID_S2C_NOTIFY_GAMESTART")] MsgIdS2CNotifyGamestart = 203,
    [OriginalName("MSG_ID_S2C_NOTIFY_GAMEEND")] MsgIdS2CNotifyGameend = 204,
    [OriginalName("MSG_ID_C2S_SYNMSG")] MsgIdC2SSynmsg = 301,
    [OriginalName("MSG_ID_S2C_SYNMSG")] MsgIdS2CSynmsg = 302,
}

/// <summary>
/// None (0) is the value an unset platform field reads as.
/// </summary>
public enum Platform
{
    [OriginalName("None")] None = 0,
    [OriginalName("QQ")] Qq = 1,
    [OriginalName("WECHAT")] Wechat = 2,
}

/// <summary>
/// Ads is 0 and thus the default when no revive type is sent.
/// </summary>
public enum ReviveType
{
    [OriginalName("Ads")] Ads = 0,
    [OriginalName("Diamond")] Diamond = 1,
}

public enum RoomMode
{
    [OriginalName("NONE")] None = 0,
    [OriginalName("STORY")] Story = 1,
    [OriginalName("CHALLENGE")] Challenge = 2,
    [OriginalName("ARENA")] Arena = 3,
}

public enum SynType
{
    [OriginalName("SynNone")] SynNone = 0,
    [OriginalName("EnterScene")] EnterScene = 1,
    [OriginalName("CreateDropBox")] CreateDropBox = 2,
    [OriginalName("CreateDropItem")] CreateDropItem = 3,
    [OriginalName("DestroyItem")] DestroyItem = 4,
    [OriginalName("TransformSyn")] TransformSyn = 5,
    [OriginalName("MoveStatus")] MoveStatus = 6,
    [OriginalName("AttackStatus")] AttackStatus = 7,
    [OriginalName("AttackDirect")] AttackDirect = 8,
    [OriginalName("AddHp")] AddHp = 9,
    [OriginalName("CurrEnergy")] CurrEnergy = 10,
    [OriginalName("Revive")] Revive = 11,
    [OriginalName("DamageDie")] DamageDie = 12,
    /// <summary>
    /// No member is numbered 13, so 13 cast to SynType has no name.
    /// </summary>
    [OriginalName("ResetLevel")] ResetLevel = 14,
    [OriginalName("AddBuff")] AddBuff = 15,
    [OriginalName("OpenDropBox")] OpenDropBox = 16,
    [OriginalName("UseMagic")] UseMagic = 17,
    [OriginalName("TriggerMagic")] TriggerMagic = 18,
    [OriginalName("ClearMagic")] ClearMagic = 19,
    /// <summary>
    /// The C# names lowercase letters of the schema text (GainADecoration, AbandonADecoration,
    /// AIUseMagic); JSON output uses the attribute spelling.
    /// </summary>
    [OriginalName("GainADecoration")] GainAdecoration = 20,
    [OriginalName("AbandonADecoration")] AbandonAdecoration = 21,
    [OriginalName("Trans")] Trans = 22,
    [OriginalName("MoveTo")] MoveTo = 23,
    [OriginalName("ReduceHp")] ReduceHp = 24,
    [OriginalName("AIUseMagic")] AiuseMagic = 25,
    [OriginalName("FlyTo")] FlyTo = 26,
    [OriginalName("ArenaScore")] ArenaScore = 27,
    [OriginalName("ArenaOver")] ArenaOver = 28,
    [OriginalName("ChallengeResult")] ChallengeResult = 29,
    [OriginalName("CreateMonster")] CreateMonster = 30,
    [OriginalName("MoveTeleport")] MoveTeleport = 31,
    [OriginalName("RemoveMinic")] RemoveMinic = 32,
    [OriginalName("SetImmune")] SetImmune = 33,
    [OriginalName("RecieveAction")] RecieveAction = 34,
    [OriginalName("ConfirmActionServer")] ConfirmActionServer = 35,
    [OriginalName("ConfirmAction")] ConfirmAction = 36,
    [OriginalName("BossRoar")] BossRoar = 37,
    [OriginalName("BossGainElement")] BossGainElement = 38,
    [OriginalName("BossDizzy")] BossDizzy = 39,
    [OriginalName("BossReadyFourAttack")] BossReadyFourAttack = 40,
    [OriginalName("BossDisappear")] BossDisappear = 41,
    [OriginalName("BossTurnOver")] BossTurnOver = 42,
    [OriginalName("BossBreak")] BossBreak = 43,
    [OriginalName("StoryOver")] StoryOver = 44,
    [OriginalName("DeleteBuff")] DeleteBuff = 45,
    [OriginalName("PlayerAnimation")] PlayerAnimation = 46,
    [OriginalName("ShowWeather")] ShowWeather = 47,
    [OriginalName("ChooseWeather")] ChooseWeather = 48,
    [OriginalName("Stop")] Stop = 49,
    [OriginalName("ShowDropDie")] ShowDropDie = 50,
}
