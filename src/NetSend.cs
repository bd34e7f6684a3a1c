/*
 * Turns account, room and gameplay actions into outgoing server messages, each sent through
 * Singleton<NetManager>.Instance.SendMessage with a MsgHead id. The methods before the region
 * build a typed request from their arguments and send it unconditionally; a few also read or
 * change NetProxy.gameInfo around the send. The sync region branches on NetProxy.isMultPlayer. In
 * multiplayer a method writes a short tag and its fields into the one static byteBuffer, copies
 * the bytes into a SynRequest stamped with the current room and user ids, and sends it as
 * MsgIdC2SSynmsg. Otherwise it applies the action directly to local objects, managers or events;
 * several sync methods have no local branch and do nothing outside multiplayer.
 */
using UnityEngine;
using Google.Protobuf;
using System.Linq;

public class NetSend
{
    /// <summary>
    /// Scratch buffer shared by all the sync methods in the region below. Each of them calls Reset
    /// before writing and copies the finished bytes out before sending, so one buffer serves every
    /// message. A new sync method should follow the same order: Reset, write the tag, write the
    /// fields, then copy.
    /// </summary>
    private static ByteBuffer byteBuffer = new ByteBuffer(false);

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="platform"></param>
    /// <param name="uniqueId"></param>
    public static void LoginUser(Platform platform, string uniqueId)
    {
        // Packs the caller's platform and id into one request and sends it at once. Nothing here
        // waits for a reply or checks the id, so an empty uniqueId goes out as it is.
        LoginRequest req = new LoginRequest();
        req.LoginPlatform = platform;
        req.LoginId = uniqueId;
        Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SLogin, req);
    }

    /// <summary>
    /// 心跳
    /// </summary>
    public static void HeartBeat()
    {
        // Pong is set to HeartBeatType.ToServer and the method takes no arguments, so every
        // heartbeat sent from here has the same content.
        HeartBeatRequest req = new HeartBeatRequest();
        req.Pong = HeartBeatType.ToServer;
        Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SHeartBeat, req);
    }


    /// <summary>
    /// 增加标识
    /// </summary>
    /// <param name="flag"></param>
    public static void AddFlag(Flag flag)
    {
        // The flag goes into the local NetProxy.gameInfo.Flags before the request is sent, so
        // local checks see it straight away without waiting for the server. The same uint cast is
        // used for the local list and the request, so both hold the same number.
        NetProxy.gameInfo.Flags.Add((uint)flag);

        AddFlag req = new AddFlag();
        req.Flag = (uint)flag;
        Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SAddflag, req);
    }

    /// <summary>
    /// 通过新手引导
    /// </summary>
    public static void GuideOver()
    {
        // IsOver is hard-coded to true. This method has no way to send a false value.
        GuideOver req = new GuideOver();
        req.IsOver = true;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SGuideover, req);
    }


    /// <summary>
    /// 解锁角色
    /// </summary>
    /// <param name="roleId"></param>
    public static void UnlockRole(uint roleId)
    {
        // Sends only the role id. Any check on whether the role can be unlocked is not made here.
        UnlockRoleRequest req = new UnlockRoleRequest();
        req.RoleId = roleId;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SUnlockrole, req);
    }

    /// <summary>
    /// 切换角色
    /// </summary>
    /// <param name="roleId"></param>
    public static void ChangeRole(uint roleId)
    {
        // Same request shape as UnlockRole, one role id, but with its own message id. The server
        // tells switching apart from unlocking by the MsgHead value alone.
        ChangeRoleRequest req = new ChangeRoleRequest();
        req.RoleId = roleId;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SChangerole, req);
    }


    /// <summary>
    /// 解锁装备
    /// </summary>
    /// <param name="itemId"></param>
    public static void UnlockingItem(uint itemId)
    {
        // Pairs with UnlockedItem below. Both send only an item id and differ only in their
        // request type and message id.
        UnlockingItemRequest req = new UnlockingItemRequest();
        req.ItemId = itemId;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SUnlockingitem, req);
    }

    /// <summary>
    /// 解锁装备成功
    /// </summary>
    /// <param name="itemId"></param>
    public static void UnlockedItem(uint itemId)
    {
        // Second half of the item unlock pair. It carries the same single ItemId field as
        // UnlockingItem.
        UnlockedItemRequest req = new UnlockedItemRequest();
        req.ItemId = itemId;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SUnlockeditem, req);
    }


    /// <summary>
    /// 解锁装备槽
    /// </summary>
    /// <param name="slot"></param>
    public static void UnlockEquipSlot(uint slot)
    {
        UnlockEquipSlotRequest req = new UnlockEquipSlotRequest();
        // The role is not a parameter. It is read from NetProxy.gameInfo.RoleId at call time, so
        // the slot is unlocked for whichever role is current when the call is made.
        req.RoleId = NetProxy.gameInfo.RoleId;
        req.Slot = slot;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SUnlockequipSlot, req);
    }


    /// <summary>
    /// 装备自己已经解锁的装备
    /// </summary>
    /// <param name="itemId"></param>
    public static void EquipItem(uint itemId, uint slot)
    {
        EquipItemRequest req = new EquipItemRequest();
        // As in UnlockEquipSlot, the role id comes from NetProxy.gameInfo rather than from the
        // caller. Only itemId and slot are chosen by the caller.
        req.RoleId = NetProxy.gameInfo.RoleId;
        req.ItemId = itemId;
        req.Slot = slot;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SEquipitem, req);
    }


    /// <summary>
    /// 获取钥匙
    /// </summary>
    /// <param name="keyId"></param>
    public static void GetKey(uint keyId)
    {
        // Sends a key id. UseKey below sends an item id instead, so the two calls identify
        // different things.
        GetKeyRequest req = new GetKeyRequest();
        req.KeyId = keyId;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SGetkey, req);
    }

    /// <summary>
    /// 使用钥匙
    /// </summary>
    /// <param name="itemId"></param>
    public static void UseKey(uint itemId)
    {
        // Consumes a key by item id. No local inventory is changed here; any update must come from
        // elsewhere.
        UseKeyRequest req = new UseKeyRequest();
        req.ItemId = itemId;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SUsekey, req);
    }

    /// <summary>
    /// 获取碎片
    /// </summary>
    /// <param name="itemId"></param>
    public static void GetItem(uint itemId, LockType lockType)
    {
        // The lock type travels alongside the item id in the same request. The caller decides
        // which LockType applies.
        GetItemRequest req = new GetItemRequest();
        req.ItemId = itemId;
        req.LockType = lockType;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SGetitem, req);
    }

    /// <summary>
    /// 1. 获得钻石
    /// </summary>
    public static void GetRewardDiamond(uint num)
    {
        // GetDiamond is also built by the next two methods. The same DiamondNum field is sent each
        // time, and the MsgHead id is what tells the server which kind of diamond reward it is.
        GetDiamond req = new GetDiamond();
        req.DiamondNum = num;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SRewardDiamond, req);
    }

    public static void LevelRewardDiamond(uint num)
    {
        // Same payload as GetRewardDiamond; the caller supplies the amount, and only the message
        // id differs.
        GetDiamond req = new GetDiamond();
        req.DiamondNum = num;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SRewardLevelDiamond, req);
    }

    public static void GetLevelRewardDiamond()
    {
        GetDiamond req = new GetDiamond();
        // Unlike the two methods above, the amount comes from
        // NetProxy.gameInfo.LevelRewardDiamond, and the stored value is cleared to 0 right after
        // sending, without waiting for any reply. With 50 stored, the first call sends 50 and
        // leaves 0, and a second call then sends 0.
        req.DiamondNum = NetProxy.gameInfo.LevelRewardDiamond;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SGetRewardLevelDiamond, req);
        // 成功领取
        NetProxy.gameInfo.LevelRewardDiamond = 0;
    }


    /// <summary>
    /// 通知数据中心保存快照记录
    /// </summary>
    public static void SetShortInfo(ShortInfo shortInfo)
    {
        //防止击杀小怪没及时保存 在此统一保存
        DataManager.SynKillMonster(shortInfo.MonsterKillsLevel.ToList());

        // Sent after the kill sync above, so the kill data has been pushed through DataManager
        // before the snapshot request leaves. The whole ShortInfo travels in one request.
        SetShortInfoRequest req = new SetShortInfoRequest();
        req.ShortInfo = shortInfo;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SSetshortinfo, req);
    }

    /// <summary>
    /// 1. 已读邮件信息
    /// </summary>
    public static void ReadMail(uint mailId)
    {
        // Marks one mail as read by id. The local mail state is not changed here.
        ReadMail req = new ReadMail();
        req.MailId = mailId;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SMailRead, req);
    }

    public static void BuyItem(uint shopId)
    {
        // Sends only the shop entry id. Any price or currency checks are not made in this method.
        BuyItem req = new BuyItem();
        req.ShopId = shopId;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SShopBuy, req);
    }


    public static void ShowMonsterKill()
    {
        // The request has no fields set, so the message id alone carries the meaning.
        ShowMonsterKill req = new ShowMonsterKill();
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SShowMonsterkill, req);
    }


    public static void CreateRoom(RoomMode roomMode)
    {
        // Asks for a new room in the given mode. FastEnterRoom below takes the same RoomMode but
        // uses a different message id.
        CreateRoomRequest req = new CreateRoomRequest();
        req.RoomMode = roomMode;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SCreateroom, req);
    }

    public static void EnterRoom(uint roomId)
    {
        // Joins by numeric room id. GetRoomInfo below looks a room up by a string code instead.
        EnterRoomRequest req = new EnterRoomRequest();
        req.RoomId = roomId;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SEnterroom, req);
    }

    public static void FastEnterRoom(RoomMode roomMode)
    {
        // Takes only a mode and no room id, so the choice of room is left to the server.
        FastEnterRoomRequest req = new FastEnterRoomRequest();
        req.RoomMode = roomMode;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SFastenterroom, req);
    }

    public static void LeaveRoom()
    {
        // Empty request; the server is expected to know which room the sender is in.
        LeaveRoomRequest req = new LeaveRoomRequest();
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SLeaveroom, req);
    }

    public static void GameStartReady()
    {
        // Empty request, sent with its own message id.
        GameStartReadyRequest req = new GameStartReadyRequest();
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SGamestartrReady, req);
    }

    public static void GameEnd()
    {
        GameEndRequest req = new GameEndRequest();
        // Empty request, like LeaveRoom and GameStartReady.
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SGameend, req);
    }

    public static void GetRoomInfo(string roomCode)
    {
        // Uses the string room code. The code is not checked here, so an empty code is sent as it
        // is.
        GetRoomInfoRequest req = new GetRoomInfoRequest();
        req.RoomCode = roomCode;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SGetroominfo, req);
    }

    /// <summary>
    /// 玩家死了 (true挂了  false 复活)
    /// </summary>
    /// <param name="isDead"></param>
    public static void PlayerDie(bool isDead)
    {
        PlayerDie req = new PlayerDie();
        // One message id covers both death and revival. The server can tell the two cases apart
        // only by IsDead.
        req.IsDead = isDead;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SPlayerdie, req);
    }

    /// <summary>
    /// 发送给服务器使用药水
    /// </summary>
    /// <param name="reviveType"></param>
    public static void SendRevive(uint uid, ReviveType reviveType)
    {
        // Sent unconditionally, unlike the Revive sync method in the region below, which branches
        // on multiplayer. This one carries the uid and a ReviveType but no position.
        ReviveRequest req = new ReviveRequest();
        req.Uid = uid;
        req.ReviveType = reviveType;
        Singleton<NetManager>.Instance.SendMessage(MsgHead.MsgIdC2SRevive, req);
    }


    #region 单机与联机协议


    /// <summary>
    /// 创建怪物
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="cfgId"></param>
    /// <param name="pos"></param>
    public static void CreateMonster(uint uid, uint cfgId, Vector2 pos, CampType campType, int roomId, uint ownerId = 0, uint masteruid = 0, float duration = 0)
    {
        // Both branches receive the same arguments, so the uid, position, camp, room, owner and
        // master values are identical in either mode. ownerId, masteruid and duration are 0 when
        // the caller omits them.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            // Room and user ids are read from NetProxy at send time, so NetProxy.roomInfo must
            // already be set whenever multiplayer is on.
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // The leading short tells the receiver which field layout follows. No two methods in
            // this region use the same tag. After the tag, the fields must be read back in exactly
            // this order and with these widths: uid, cfgId, x, y, camp, roomId, ownerId,
            // masteruid, duration.
            byteBuffer.WriteShort(30);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(cfgId);
            byteBuffer.WriteFloat(pos.x);
            byteBuffer.WriteFloat(pos.y);
            // The enum is written as its int value, so readers must cast it back to CampType.
            byteBuffer.WriteInt((int)campType);
            byteBuffer.WriteInt(roomId);
            byteBuffer.WriteUInt(ownerId);
            byteBuffer.WriteUInt(masteruid);
            byteBuffer.WriteFloat(duration);
            // ByteString.CopyFrom gives the request its own copy of the buffer's bytes. The next
            // sync call can then Reset and refill the shared buffer without touching a message
            // already handed to NetManager.
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // The local monster gets an ActorData built from cfgId with a fixed second argument of
            // 1, while the sync payload carries no such value.
            Singleton<MapManager>.Instance.CreateActor(uid, new ActorData(cfgId, 1), pos, campType, roomId, ownerId, masteruid, duration);
        }
    }

    /// <summary>
    /// 创建掉落宝箱
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="cfgId"></param>
    /// <param name="gridPos"></param>
    public static void CreateDropBox(uint uid, uint cfgId, Vector2 gridPos)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // The grid cell goes on the wire as two ints. The cast truncates toward zero, so 3.7
            // becomes 3 and -0.5 becomes 0. The local branch below passes the unrounded Vector2
            // instead.
            byteBuffer.WriteShort(2);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(cfgId);
            byteBuffer.WriteInt((int)gridPos.x);
            byteBuffer.WriteInt((int)gridPos.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Local creation receives the raw float grid position, not the truncated ints used in
            // multiplayer.
            Singleton<MapManager>.Instance.CreateDropBoxLocal(uid, cfgId, gridPos);
        }
    }


    /// <summary>
    /// 创建怪死亡掉落物
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="cfgId"></param>
    /// <param name="num"></param>
    /// <param name="originPos"></param>
    public static void CreateDropItem(uint uid, uint cfgId, uint num, Vector2 originPos)
    {
        // There is no else branch, so in single-player this method sends nothing and creates
        // nothing.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // Layout after the tag: uid, cfgId, num, then the origin as two floats.
            byteBuffer.WriteShort(3);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(cfgId);
            byteBuffer.WriteUInt(num);
            byteBuffer.WriteFloat(originPos.x);
            byteBuffer.WriteFloat(originPos.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }


    /// <summary>
    /// 复活
    /// </summary>
    /// <param name="uid"></param>
    public static void Revive(uint uid, Vector2 pos)
    {
        // In multiplayer only the message is sent; nothing local happens until a reply arrives. In
        // single-player the object is revived directly at pos.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(11);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(pos.x);
            byteBuffer.WriteFloat(pos.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // A uid that matches no SceneBase is ignored without error.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null)
            {
                (sb as Actor).Revive(pos);
            }
        }
    }

    /// <summary>
    /// 受击死亡
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="pos"></param>
    public static void DamageDie(uint uid, Vector2 pos)
    {
        // Sync only: in single-player this method does nothing.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(12);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(pos.x);
            byteBuffer.WriteFloat(pos.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    /// <summary>
    /// 加血
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="hp"></param>
    public static void UpdateAddHp(uint uid, uint hp)
    {
        // Sync only. The amount is unsigned, and it is the tag that marks it as healing.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(9);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(hp);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    /// <summary>
    /// 扣血
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="hp"></param>
    public static void UpdateReduceHp(uint uid, uint hp)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // Same uid-then-hp layout as UpdateAddHp but a different tag. Because hp is unsigned,
            // the direction of the change comes only from which method is called.
            byteBuffer.WriteShort(24);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(hp);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    /// <summary>
    /// 同步角色的魔法值
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="energy"></param>
    public static void UpdateEnergy(uint uid, uint energy)
    {
        // In multiplayer, energy is sent as an absolute value rather than a change, after the uid.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(10);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(energy);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // currSpValue is written before UpdateEnergy is called, so the refresh reads the new
            // value. Objects that are not Actor are skipped.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Actor)
            {
                (sb as Actor).actorData.currSpValue = energy;
                (sb as Actor).UpdateEnergy();
            }
        }
    }


    /// <summary>
    /// 进入场景
    /// </summary>
    public static void EnterScene(uint level, uint world, uint worldLevel, uint levelType, int randSeed)
    {
        // The payload carries level, world, worldLevel, levelType as an int, and the seed. This is
        // enough for a receiver to repeat the same local choice made in the else branch.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(1);
            byteBuffer.WriteUInt(level);
            byteBuffer.WriteUInt(world);
            byteBuffer.WriteUInt(worldLevel);
            // levelType is a uint in the signature but is cast to int for the wire, so readers
            // must use a 4-byte signed read.
            byteBuffer.WriteInt((int)levelType);
            byteBuffer.WriteInt(randSeed);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // The seed is set before either scene path runs. Anything in those paths that draws
            // from MathUtil therefore gets the same sequence for the same randSeed.
            MathUtil.SetSeed(randSeed);
            //判断是否是boss关卡
            if (!WorldLevelCFG.items.ContainsKey((world + "_" + (worldLevel + 1))))
            {
                // The boss check looks for the next level's key. For world 2 and worldLevel 3 the
                // key is "2_4". If WorldLevelCFG has no such entry, the current level is treated
                // as the last one and EnterBoss runs, which does not take levelType.
                Singleton<MapManager>.Instance.EnterBoss(level, world, worldLevel);
            }
            else
            {
                // The normal path runs when the next level exists in WorldLevelCFG, and it also
                // passes levelType to MapManager.
                Singleton<MapManager>.Instance.EnterScene(level, world, worldLevel, levelType);
            }
        }
    }


    /// <summary>
    /// 销毁物体
    /// </summary>
    /// <param name="uid"></param>
    public static void DestroyItem(uint uid)
    {
        // Only the uid is sent; receivers find and remove the object themselves.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(4);
            byteBuffer.WriteUInt(uid);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null)
            {
                // Destroy removes the whole GameObject that the SceneBase belongs to. Unity
                // carries out the destruction at the end of the current frame rather than on this
                // line.
                GameObject.Destroy(sb.gameObject);
            }
        }
    }


    /// <summary>
    /// 移动同步
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="worldLevel"></param>
    /// <param name="position"></param>
    /// <param name="angle"></param>
    public static void TransformSyn(uint uid, uint worldLevel, Vector2 position, Vector3 angle)
    {
        // Sync only, with no local branch. worldLevel is written between the uid and the
        // coordinates.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(5);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(worldLevel);
            byteBuffer.WriteFloat(position.x);
            byteBuffer.WriteFloat(position.y);
            // Of the Vector3 angle, only the y component is sent; x and z are dropped.
            byteBuffer.WriteFloat(angle.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }


    /// <summary>
    /// 移动状态
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="moveStatus"></param>
    public static void MoveStatus(uint uid, bool moveStatus)
    {
        // Sync only: a single bool after the uid, with no local effect.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(6);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteBool(moveStatus);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    /// <summary>
    /// 普攻状态
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="attckStatus"></param>
    public static void AttckStatus(uint uid, bool attckStatus)
    {
        // Same uid-plus-bool layout as MoveStatus, but under its own tag, and also with no local
        // branch.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(7);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteBool(attckStatus);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    /// <summary>
    /// 攻击方向
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="attackDirect"></param>
    public static void AttackDirect(uint uid, Vector2 attackDirect)
    {
        // Direction goes out as two floats after the uid.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(8);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(attackDirect.x);
            byteBuffer.WriteFloat(attackDirect.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Locally, only Player objects take a direction. The value is stored in attackDirect
            // first, and that stored field is what UpdateMagicDirect receives.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Player)
            {
                (sb as Player).attackDirect = attackDirect;
                (sb as Player).UpdateMagicDirect((sb as Player).attackDirect);
            }
        }
    }

    /// <summary>
    /// 移动到某处
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="pos"></param>
    public static void MoveTo(uint uid, Vector2 pos)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // Same uid, x, y layout as FlyTo, Revive and DamageDie; only the tag tells them apart.
            byteBuffer.WriteShort(23);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(pos.x);
            byteBuffer.WriteFloat(pos.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Objects that are not Actor are ignored. For an Actor the move goes through its
            // movement component.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Actor)
            {
                (sb as Actor).movement.Move(pos);
            }
        }
    }

    /// <summary>
    /// 通知飞行
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="pos"></param>
    public static void FlyTo(uint uid, Vector2 pos)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // Same layout as MoveTo, under its own tag.
            byteBuffer.WriteShort(26);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(pos.x);
            byteBuffer.WriteFloat(pos.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Locally this calls Fly rather than Move on the actor's movement component.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Actor)
            {
                (sb as Actor).movement.Fly(pos);
            }
        }
    }

    /// <summary>
    /// 使用魔法
    /// </summary>
    /// <param name="actor"></param>
    /// <param name="skillLevelVo"></param>
    /// <param name="instant"></param>
    public static void UseMagic(Actor actor, SkillLevelVo skillLevelVo, bool instant = false)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(17);
            byteBuffer.WriteUInt(actor.uid);
            // The skill is sent as the string Id + "_" + Level. A skill with Id 101 at Level 2
            // becomes "101_2". Only actor.uid is sent, not the actor object.
            byteBuffer.WriteString(skillLevelVo.Id + "_" + skillLevelVo.Level);
            byteBuffer.WriteBool(instant);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // The local path hands the actor object and skill data straight to SkillManager, with
            // no lookup by uid or key.
            SkillManager.UseMagic(actor, skillLevelVo, false);
        }
    }

    /// <summary>
    /// 触发魔法
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="element"></param>
    /// <param name="triggerType"></param>
    public static void TriggerMagic(uint uid, uint element, int triggerType)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(18);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(element);
            // triggerType is written as an int. In the local branch it is cast to TriggerSkillType
            // with no range check.
            byteBuffer.WriteInt(triggerType);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Actor)
            {
                // Any int passes through this cast, including values that no TriggerSkillType
                // member defines.
                SkillManager.TriggerSkill(sb as Actor, element, (TriggerSkillType)triggerType);
            }
        }
    }


    /// <summary>
    /// 结束魔法
    /// </summary>
    /// <param name="uid"></param>
    public static void ClearMagic(uint uid)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(19);
            byteBuffer.WriteUInt(uid);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // A uid that is missing or not an Actor is ignored.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Actor)
            {
                (sb as Actor).ClearMagic();
            }
        }
    }


    /// <summary>
    /// AI 使用魔法
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="skillKey"></param>
    /// <param name="targetUid"></param>
    /// <param name="position"></param>
    /// <param name="instant"></param>
    public static void AIUseMagic(uint uid, string skillKey, uint targetUid, Vector2 direct, Vector2 position, bool instant)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // Layout after the tag: uid, skillKey string, targetUid, direct x and y, position x
            // and y, then instant. This is the longest payload in the file.
            byteBuffer.WriteShort(25);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteString(skillKey);
            byteBuffer.WriteUInt(targetUid);
            byteBuffer.WriteFloat(direct.x);
            byteBuffer.WriteFloat(direct.y);
            byteBuffer.WriteFloat(position.x);
            byteBuffer.WriteFloat(position.y);
            byteBuffer.WriteBool(instant);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // The order is stop, set target, turn, place, then cast, so the skill starts from the
            // given pose rather than from wherever the actor was moving. If targetUid matches
            // nothing, or matches a non-Actor, the target is set to null. Assigning the Vector2
            // position sets z to 0.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Actor)
            {
                (sb as Actor).movement.Stop();
                (sb as Actor).targetObject = SceneBase.Find(targetUid) as Actor;
                (sb as Actor).UpdateDirect(direct);
                (sb as Actor).transform.position = position;
                //开始使用魔法
                SkillManager.UseMagic(sb as Actor, SkillLevelCFG.items[skillKey], instant);
            }
        }
    }

    /// <summary>
    /// 开启掉落宝箱
    /// </summary>
    /// <param name="uid"></param>
    public static void OpenDropBox(uint uid)
    {
        // Sync only: in single-player no box is opened by this call.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(16);
            byteBuffer.WriteUInt(uid);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    /// <summary>
    /// 重置关卡
    /// </summary>
    /// <param name="randseed"></param>
    public static void ResetLevel(int randseed)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(14);
            // Only the seed is sent; there is no uid or level number.
            byteBuffer.WriteInt(randseed);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // The local reset receives the same seed that would have been sent in multiplayer.
            ItemUtil.ResetLevel(randseed);
        }
    }

    /// <summary>
    /// 释放buff 每个buff创建一个obj挂载对应的脚本配置buff参数
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="buffs"></param>
    /// <param name="buffFigues"></param>
    public static void AddBuff(uint uid, string buffs, string buffFigues)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(15);
            byteBuffer.WriteUInt(uid);
            // Both strings are written as given. Neither branch parses them here; the local path
            // passes them unchanged to ItemUtil.AddBuff.
            byteBuffer.WriteString(buffs);
            byteBuffer.WriteString(buffFigues);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            ItemUtil.AddBuff(uid, buffs, buffFigues);
        }
    }

    /// <summary>
    /// 移除buff
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="buffId"></param>
    public static void DeleteBuff(uint uid, uint buffId)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // Removes one buff by numeric id, while AddBuff works with strings.
            byteBuffer.WriteShort(45);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(buffId);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            ItemUtil.DeleteBuff(uid, buffId);
        }
    }

    /// <summary>
    /// 创建传送门
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="grid"></param>
    public static void Trans(uint uid, Vector2 grid)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(22);
            byteBuffer.WriteUInt(uid);
            // As in CreateDropBox, the grid floats are truncated to ints. Here the local branch
            // applies the same casts, so both modes use the same cell.
            byteBuffer.WriteInt((int)grid.x);
            byteBuffer.WriteInt((int)grid.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            ItemUtil.Trans(uid, (int)grid.x, (int)grid.y);
        }
    }

    /// <summary>
    /// 获得buff
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="cfgId"></param>
    public static void GainADecoration(uint uid, uint cfgId)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(20);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(cfgId);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Only Player objects can gain a decoration. Other actors with this uid are ignored.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Player)
            {
                (sb as Player).GainADecoration(cfgId);
            }
        }
    }

    /// <summary>
    /// 丢弃buff
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="cfgId"></param>
    public static void AbandonADecoration(uint uid, uint cfgId)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(21);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(cfgId);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Mirrors GainADecoration, with the same uid-and-cfgId layout under a different tag.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Player)
            {
                (sb as Player).AbandonADecoration(cfgId);
            }
        }
    }



    /// <summary>
    /// 更新竞技场得分
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="score"></param>
    public static void UpdateArenaScore(uint uid, uint score)
    {
        // Sync only: the score is sent with no local update in single-player.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(27);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteUInt(score);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    /// <summary>
    /// 剧情结束
    /// </summary>
    public static void StoryOver()
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // The payload is the tag alone, with no uid or fields.
            byteBuffer.WriteShort(44);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    /// <summary>
    /// 通知竞技场结束
    /// </summary>
    public static void ArenaOver()
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // As with StoryOver, only the tag is sent.
            byteBuffer.WriteShort(28);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    /// <summary>
    /// 挑战界面
    /// </summary>
    /// <param name="result"></param>
    public static void ChallengeResult(bool result)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(29);
            // The result is a single bool after the tag. In single-player nothing happens.
            byteBuffer.WriteBool(result);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }

    public static void MoveTeleport(uint uid, Vector2 pos, int roomId, bool isShow)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // Layout after the tag: uid, x, y, roomId, then isShow.
            byteBuffer.WriteShort(31);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(pos.x);
            byteBuffer.WriteFloat(pos.y);
            byteBuffer.WriteInt(roomId);
            byteBuffer.WriteBool(isShow);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Listeners receive an object array in the fixed order uid, pos, roomId, isShow, with
            // each value boxed. They must unpack it by position and type.
            EventSystem.DispatchEvent(EventType.MoveTeleport, new object[] { uid, pos, roomId, isShow });
        }
    }


    //播放动画
    public static void PlayerAnimation(uint uid, string name)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(46);
            byteBuffer.WriteUInt(uid);
            // The animation name goes out as a string after the uid.
            byteBuffer.WriteString(name);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Locally the named animation is played through the actor's animationManager. A
            // non-Actor uid is ignored.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Actor)
            {
                (sb as Actor).animationManager.Play(name);
            }
        }
    }


    /// <summary>
    /// 删除分身
    /// </summary>
    /// <param name="uid"></param>
    public static void RemoveMinic(uint uid)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(32);
            byteBuffer.WriteUInt(uid);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Unlike MoveTeleport, the event carries the bare uid rather than an array.
            EventSystem.DispatchEvent(EventType.RemoveMinic, uid);
        }
    }


    public static void SetImmune(uint uid, bool bol)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // The immunity flag goes out as a bool after the uid.
            byteBuffer.WriteShort(33);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteBool(bol);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Locally this only sets isImmune on an Actor. No other state changes.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Actor)
            {
                (sb as Actor).isImmune = bol;
            }
        }
    }


    public static void BossRoar(uint uid, Vector2 position, float angleY)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // The boss action messages below share one layout: uid, x, y, then the y rotation.
            // They differ only in their tag.
            byteBuffer.WriteShort(37);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(position.x);
            byteBuffer.WriteFloat(position.y);
            byteBuffer.WriteFloat(angleY);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Only a World3Boss reacts. The position and yaw are applied before BossRoar is
            // called, so the action starts from the synced pose. Assigning the Vector2 position
            // sets z to 0.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is World3Boss)
            {
                (sb).transform.position = position;
                (sb).transform.eulerAngles = new Vector3(0, angleY, 0);
                (sb as World3Boss).BossRoar();
            }
        }
    }

    public static void BossGainElement(uint uid, Vector2 position, float angleY)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            // Same layout as BossRoar under its own tag.
            byteBuffer.WriteShort(38);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(position.x);
            byteBuffer.WriteFloat(position.y);
            byteBuffer.WriteFloat(angleY);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Same pose-then-action order as BossRoar, ending in BossGainElement.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is World3Boss)
            {
                (sb).transform.position = position;
                (sb).transform.eulerAngles = new Vector3(0, angleY, 0);
                (sb as World3Boss).BossGainElement();
            }
        }
    }

    public static void BossDizzy(uint uid, Vector2 position, float angleY)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(39);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(position.x);
            byteBuffer.WriteFloat(position.y);
            byteBuffer.WriteFloat(angleY);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Pose is applied before BossDizzy, as in the other World3Boss actions.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is World3Boss)
            {
                (sb).transform.position = position;
                (sb).transform.eulerAngles = new Vector3(0, angleY, 0);
                (sb as World3Boss).BossDizzy();
            }
        }
    }

    public static void BossReadyFourAttack(uint uid, Vector2 position, float angleY)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(40);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(position.x);
            byteBuffer.WriteFloat(position.y);
            byteBuffer.WriteFloat(angleY);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // The position and yaw are set first, then BossReadyFourAttack is called.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is World3Boss)
            {
                (sb).transform.position = position;
                (sb).transform.eulerAngles = new Vector3(0, angleY, 0);
                (sb as World3Boss).BossReadyFourAttack();
            }
        }
    }

    public static void BossDisappear(uint uid, Vector2 position, float angleY)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(41);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(position.x);
            byteBuffer.WriteFloat(position.y);
            byteBuffer.WriteFloat(angleY);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Pose before BossDisappear, so the boss is placed at the synced spot before the
            // action runs.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is World3Boss)
            {
                (sb).transform.position = position;
                (sb).transform.eulerAngles = new Vector3(0, angleY, 0);
                (sb as World3Boss).BossDisappear();
            }
        }
    }

    public static void BossTurnOver(uint uid, Vector2 position, float angleY)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(42);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(position.x);
            byteBuffer.WriteFloat(position.y);
            byteBuffer.WriteFloat(angleY);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Same order: place, rotate, then BossTurnOver.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is World3Boss)
            {
                (sb).transform.position = position;
                (sb).transform.eulerAngles = new Vector3(0, angleY, 0);
                (sb as World3Boss).BossTurnOver();
            }
        }
    }

    public static void BossBreak(uint uid)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(43);
            // Unlike the other World3Boss messages, this one sends no pose, only the uid.
            byteBuffer.WriteUInt(uid);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // BossBreak runs from wherever the boss already stands.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is World3Boss)
            {
                (sb as World3Boss).BossBreak();
            }
        }
    }

    public static void ShowWeather(uint uid, bool israin, bool issand, bool iscloud)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(47);
            byteBuffer.WriteUInt(uid);
            // The three flags are written in the order rain, sand, cloud, and must be read back in
            // that order.
            byteBuffer.WriteBool(israin);
            byteBuffer.WriteBool(issand);
            byteBuffer.WriteBool(iscloud);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Only a HiddenBoss reacts. The flags are passed on in the same order they are
            // written.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is HiddenBoss)
            {
                (sb as HiddenBoss).ShowWeather(israin, issand, iscloud);
            }
        }
    }

    public static void ChooseWeather(uint uid, uint index)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(48);
            byteBuffer.WriteUInt(uid);
            // The index is sent as a uint with no range check here.
            byteBuffer.WriteUInt(index);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is HiddenBoss)
            {
                (sb as HiddenBoss).ChooseWeather(index);
            }
        }
    }

    public static void Stop(uint uid)
    {
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(49);
            byteBuffer.WriteUInt(uid);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
        else
        {
            // Locally this stops the Actor's movement component; a non-Actor uid is ignored.
            SceneBase sb = SceneBase.Find(uid);
            if (sb != null && sb is Actor)
            {
                (sb as Actor).movement.Stop();
            }
        }
    }

    /// <summary>
    /// 状态同步DIE掉落盒子
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="position"></param>
    public static void ShowDropDie(uint uid, Vector2 position)
    {
        // Sync only: in single-player this method does nothing.
        if (NetProxy.isMultPlayer)
        {
            SynRequest req = new SynRequest();
            req.RoomId = NetProxy.roomInfo.RoomId;
            req.UserId = NetProxy.gameInfo.UserId;
            byteBuffer.Reset();
            byteBuffer.WriteShort(50);
            byteBuffer.WriteUInt(uid);
            byteBuffer.WriteFloat(position.x);
            byteBuffer.WriteFloat(position.y);
            req.Contents = ByteString.CopyFrom(byteBuffer.ToBytes());
            Singleton<NetManager>.Instance.SendMessage(global::MsgHead.MsgIdC2SSynmsg, req);
        }
    }
    #endregion

}
