// Stand-in for the game's server (the real one is not rebuilt): the game protocol over the RakNet replacement,
// and the rules the client's reply handlers (src/NetProxy.cs) imply. Plain: no anti-cheat, no matchmaking
// beyond what the replies need, no billing (goods paid with real money stay unpaid).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using RakNet;

/// <summary>
/// Client frames: 0x86, a big-endian ushort length and the Head message, a big-endian ushort length and the body.
/// Server frames: 0x86, the message id as a big-endian int32, the user id as a uint32 in ByteBuffer's order
/// (little-endian), then the body. Start runs its own thread; Poll does one round of work.
/// </summary>
public class GameServer
{
    /// <summary>Free timer slots (UnlockingItems with ItemId 0) a new account gets: ItemView's unlock cells.</summary>
    public const int TimerSlots = 3;
    /// <summary>The mail item id that means diamonds (the client skips it when it moves items).</summary>
    public const uint DiamondItem = 1;

    public int Port { get; private set; }
    public string TablesFolder;
    public uint MaxConnections = 100;
    public uint StartDiamonds;
    public uint WelcomeDiamonds = 100;
    public double HeartbeatSeconds = 30;
    /// <summary>From the host's start to NOTIFY_GAMESTART, the clients' countdown.</summary>
    public double CountdownSeconds = 6;

    private class Session
    {
        public SystemAddress Address;
        public Account Account;
        public Room Room;
    }

    private class Room
    {
        public RoomInfo Info;
        public bool Started;
        public DateTime? StartAt;
    }

    private readonly object gate = new object();
    private readonly Dictionary<SystemAddress, Session> sessions = new Dictionary<SystemAddress, Session>();
    private readonly Dictionary<uint, Room> rooms = new Dictionary<uint, Room>();
    private RakPeerInterface peer;
    private Accounts accounts;
    private Tables tables;
    private Thread thread;
    private volatile bool running;
    private bool dirty;
    private uint nextRoomId = 1;
    private DateTime nextHeartbeat;

    /// <summary>
    /// Listens on 127.0.0.1 (port 0: a free port, then in Port) and runs the server on its own thread.
    /// </summary>
    public void Start(int port, string accountsFile)
    {
        Port = port == 0 ? FreePort() : port;
        accounts = new Accounts(accountsFile);
        tables = new Tables(TablesFolder);
        peer = RakPeerInterface.GetInstance();
        peer.Startup(MaxConnections, new SocketDescriptor((ushort)Port, "127.0.0.1"), 1);
        nextHeartbeat = DateTime.UtcNow.AddSeconds(HeartbeatSeconds);
        running = true;
        thread = new Thread(() =>
        {
            while (running)
            {
                Poll();
                Thread.Sleep(2);
            }
        }) { IsBackground = true };
        thread.Start();
    }

    /// <summary>
    /// Tells the clients, closes the connections and saves the accounts.
    /// </summary>
    public void Stop()
    {
        running = false;
        thread?.Join();
        lock (gate)
        {
            peer.Shutdown(100);
            accounts.Save();
        }
    }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Handles the packets waiting, sends what is due (heartbeats, game starts) and saves changed accounts.
    /// </summary>
    public void Poll()
    {
        lock (gate)
        {
            Packet packet;
            while ((packet = peer.Receive()) != null)
            {
                // A request the rules can't take is logged, not fatal.
                try { Handle(packet); }
                catch (Exception e) { Console.Error.WriteLine(e); }
            }
            DateTime now = DateTime.UtcNow;
            foreach (Room room in rooms.Values.Where(r => r.StartAt <= now).ToList())
            {
                room.StartAt = null;
                Broadcast(room, MsgHead.MsgIdS2CNotifyGamestart, new GameStartNotify { RandomCode = (uint)Random.Shared.Next(1, int.MaxValue) });
            }
            if (HeartbeatSeconds > 0 && now >= nextHeartbeat)
            {
                nextHeartbeat = now.AddSeconds(HeartbeatSeconds);
                foreach (Session session in sessions.Values.Where(s => s.Account != null)) Send(session, MsgHead.MsgIdS2CHeartBeat, new HeartBeatResponse());
            }
            if (dirty) accounts.Save();
            dirty = false;
        }
    }

    /// <summary>
    /// Adds a mail to the account and tells its client at once (NOTIFY_MAIL_NEW) when it is logged in.
    /// </summary>
    public void SendMail(uint userId, string title, string content, params ItemInfo[] items)
    {
        lock (gate)
        {
            if (!accounts.ById.TryGetValue(userId, out Account account)) return;
            MailInfo mail = AddMail(account, title, content, items);
            foreach (Session session in sessions.Values.Where(s => s.Account == account)) Send(session, MsgHead.MsgIdS2CNotifyMailNew, new MailNewNotify { MailTitle = Title(mail) });
            dirty = true;
        }
    }

    private void Handle(Packet packet)
    {
        sessions.TryGetValue(packet.systemAddress, out Session session);
        switch ((DefaultMessageIDTypes)packet.data[0])
        {
            case DefaultMessageIDTypes.ID_NEW_INCOMING_CONNECTION:
                sessions[packet.systemAddress] = new Session { Address = packet.systemAddress };
                break;
            case DefaultMessageIDTypes.ID_DISCONNECTION_NOTIFICATION:
            case DefaultMessageIDTypes.ID_CONNECTION_LOST:
                if (session == null) break;
                Leave(session);
                sessions.Remove(packet.systemAddress);
                break;
            case DefaultMessageIDTypes.ID_USER_PACKET_ENUM:
                if (session == null) break;
                byte[] data = packet.data;
                int headLength = data[1] << 8 | data[2];
                Head head = Head.Parser.ParseFrom(data, 3, headLength);
                int bodyLength = data[3 + headLength] << 8 | data[4 + headLength];
                Request(session, (MsgHead)head.MsgType, data.AsSpan(5 + headLength, bodyLength).ToArray());
                break;
        }
    }

    private void Request(Session s, MsgHead msg, byte[] body)
    {
        if (msg == MsgHead.MsgIdC2SLogin)
        {
            Login(s, LoginRequest.Parser.ParseFrom(body));
            return;
        }
        // Everything else needs a login first.
        if (s.Account == null) return;
        GameInfo g = s.Account.Info;
        dirty |= msg != MsgHead.MsgIdC2SHeartBeat && msg != MsgHead.MsgIdC2SSynmsg;
        switch (msg)
        {
            case MsgHead.MsgIdC2SHeartBeat:
                break;
            case MsgHead.MsgIdC2SAddflag:
                // Stored without a reply: the client has added the flag itself.
                uint flag = AddFlag.Parser.ParseFrom(body).Flag;
                if (!g.Flags.Contains(flag)) g.Flags.Add(flag);
                break;
            case MsgHead.MsgIdC2SGuideover:
                g.IsGuide = false;
                break;
            case MsgHead.MsgIdC2SUnlockrole:
                UnlockRole(s, UnlockRoleRequest.Parser.ParseFrom(body).RoleId);
                break;
            case MsgHead.MsgIdC2SChangerole:
                uint role = ChangeRoleRequest.Parser.ParseFrom(body).RoleId;
                bool have = g.UnlockActors.Contains(role);
                if (have) g.RoleId = role;
                Send(s, MsgHead.MsgIdS2CChangerole, new ChangeRoleResponse { RetCode = have ? 0u : 1, RoleId = role });
                break;
            case MsgHead.MsgIdC2SUnlockingitem:
                uint item = UnlockingItemRequest.Parser.ParseFrom(body).ItemId;
                UnlockItem slot = g.UnlockingItems.Any(u => u.ItemId == item) ? null : g.UnlockingItems.FirstOrDefault(u => u.ItemId == 0);
                if (slot != null)
                {
                    slot.ItemId = item;
                    slot.StartTime = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                }
                Send(s, MsgHead.MsgIdS2CUnlockingitem, new UnlockingItemResponse { RetCode = slot != null ? 0u : 1, UnlockingItem = slot?.Clone() });
                break;
            case MsgHead.MsgIdC2SUnlockeditem:
                UnlockedItem(s, UnlockedItemRequest.Parser.ParseFrom(body).ItemId);
                break;
            case MsgHead.MsgIdC2SUnlockequipSlot:
                UnlockEquipSlotRequest slotRequest = UnlockEquipSlotRequest.Parser.ParseFrom(body);
                UnlockEquipSlot(s, slotRequest.RoleId, slotRequest.Slot);
                break;
            case MsgHead.MsgIdC2SEquipitem:
                EquipItemRequest equip = EquipItemRequest.Parser.ParseFrom(body);
                EquipSlot equipSlot = g.ActorEquip.FirstOrDefault(e => e.RoleId == equip.RoleId)?.EquipSlot.FirstOrDefault(e => e.Slot == equip.Slot && e.LockType == LockType.Unlocked);
                EquipItemResponse equipped = new EquipItemResponse { RetCode = 1, RoleId = equip.RoleId, Slot = equip.Slot, ItemId = equip.ItemId };
                if (equipSlot != null)
                {
                    equipped.RetCode = 0;
                    equipped.ReplaceItemId = equipSlot.ItemId;
                    equipSlot.ItemId = equip.ItemId;
                }
                Send(s, MsgHead.MsgIdS2CEquipitem, equipped);
                break;
            case MsgHead.MsgIdC2SGetkey:
                uint key = GetKeyRequest.Parser.ParseFrom(body).KeyId;
                bool newKey = !g.WorldKeys.Contains(key) && !g.UsedWorldKeys.Contains(key);
                if (newKey) g.WorldKeys.Add(key);
                Send(s, MsgHead.MsgIdS2CGetkey, new GetKeyResponse { RetCode = newKey ? 0u : 1, KeyId = key });
                break;
            case MsgHead.MsgIdC2SUsekey:
                UseKey(s, UseKeyRequest.Parser.ParseFrom(body).ItemId);
                break;
            case MsgHead.MsgIdC2SGetitem:
                GetItemRequest got = GetItemRequest.Parser.ParseFrom(body);
                var list = got.LockType == LockType.Locked ? g.LockItems : g.UnlockItems;
                if (!list.Contains(got.ItemId)) list.Add(got.ItemId);
                Send(s, MsgHead.MsgIdS2CGetitem, new GetItemResponse { ItemId = got.ItemId, LockType = got.LockType });
                break;
            case MsgHead.MsgIdC2SRewardDiamond:
                uint reward = GetDiamond.Parser.ParseFrom(body).DiamondNum;
                g.DiamondReward += reward;
                Send(s, MsgHead.MsgIdS2CRewardDiamond, new GetDiamond { DiamondNum = reward });
                NotifyDiamond(s);
                break;
            case MsgHead.MsgIdC2SRewardLevelDiamond:
                g.LevelRewardDiamond = GetDiamond.Parser.ParseFrom(body).DiamondNum;
                Send(s, MsgHead.MsgIdS2CRewardLevelDiamond, new GetDiamond { DiamondNum = g.LevelRewardDiamond });
                break;
            case MsgHead.MsgIdC2SGetRewardLevelDiamond:
                // The amount kept here is paid, whatever the request says.
                uint pending = g.LevelRewardDiamond;
                g.DiamondReward += pending;
                g.LevelRewardDiamond = 0;
                Send(s, MsgHead.MsgIdS2CGetRewardLevelDiamond, new GetDiamond { DiamondNum = pending });
                NotifyDiamond(s);
                break;
            case MsgHead.MsgIdC2SSetshortinfo:
                // A saved run is a live one. The level's kills join the totals, as the client's own copy does.
                g.ShortInfo = SetShortInfoRequest.Parser.ParseFrom(body).ShortInfo;
                g.IsDead = g.ShortInfo == null;
                foreach (MonsterKill kill in g.ShortInfo?.MonsterKillsLevel.ToList() ?? new List<MonsterKill>())
                {
                    MonsterKill total = g.MonsterKillsTotal.FirstOrDefault(k => k.ActorId == kill.ActorId);
                    if (total == null) g.MonsterKillsTotal.Add(kill.Clone());
                    else total.KillNum += kill.KillNum;
                }
                break;
            case MsgHead.MsgIdC2SPlayerdie:
                g.IsDead = PlayerDie.Parser.ParseFrom(body).IsDead;
                break;
            case MsgHead.MsgIdC2SRevive:
                Revive(s, ReviveRequest.Parser.ParseFrom(body));
                break;
            case MsgHead.MsgIdC2SShopBuy:
                Buy(s, BuyItem.Parser.ParseFrom(body).ShopId);
                break;
            case MsgHead.MsgIdC2SMailRead:
                ReadMail(s, global::ReadMail.Parser.ParseFrom(body).MailId);
                break;
            case MsgHead.MsgIdC2SShowMonsterkill:
                g.MonsterKillsTotalPre.Clear();
                g.MonsterKillsTotalPre.Add(g.MonsterKillsTotal.Select(k => k.Clone()));
                Send(s, MsgHead.MsgIdS2CShowMonsterkill, new ShowMonsterKillResponse());
                break;
            case MsgHead.MsgIdC2SCreateroom:
                Leave(s);
                CreateRoom(s, CreateRoomRequest.Parser.ParseFrom(body).RoomMode);
                break;
            case MsgHead.MsgIdC2SFastenterroom:
                RoomMode mode = FastEnterRoomRequest.Parser.ParseFrom(body).RoomMode;
                Leave(s);
                Room open = rooms.Values.FirstOrDefault(r => !r.Started && r.Info.RoomMode == mode && r.Info.UserInfos.Count < 4);
                if (open == null) CreateRoom(s, mode);
                else Join(s, open);
                break;
            case MsgHead.MsgIdC2SEnterroom:
                rooms.TryGetValue(EnterRoomRequest.Parser.ParseFrom(body).RoomId, out Room room);
                if (room == null || room.Started || room.Info.UserInfos.Count >= 4 || room == s.Room)
                {
                    Send(s, MsgHead.MsgIdS2CEnterroom, new GetRoomInfoResponse { RetCode = 1 });
                    break;
                }
                Leave(s);
                Join(s, room);
                break;
            case MsgHead.MsgIdC2SGetroominfo:
                string code = GetRoomInfoRequest.Parser.ParseFrom(body).RoomCode;
                Room found = rooms.Values.FirstOrDefault(r => r.Info.RoomCode == code);
                Send(s, MsgHead.MsgIdS2CGetroominfo, new GetRoomInfoResponse { RetCode = found != null ? 0u : 1, RoomInfo = found?.Info });
                break;
            case MsgHead.MsgIdC2SLeaveroom:
                Leave(s);
                break;
            case MsgHead.MsgIdC2SGamestartrReady:
                Room starting = s.Room;
                if (starting == null || starting.Started || starting.Info.HostId != g.UserId || starting.Info.UserInfos.Count < 2) break;
                starting.Started = true;
                starting.StartAt = DateTime.UtcNow.AddSeconds(CountdownSeconds);
                Broadcast(starting, MsgHead.MsgIdS2CNotifyGamestartReady, new GameStartReadyNotify());
                break;
            case MsgHead.MsgIdC2SGameend:
                // The room ends for everyone before they are told, so their LEAVEROOM from home is a no-op.
                Room ended = s.Room;
                if (ended == null) break;
                List<Session> members = Members(ended);
                Dissolve(ended);
                foreach (Session member in members) Send(member, MsgHead.MsgIdS2CNotifyGameend, new GameEndNotify());
                break;
            case MsgHead.MsgIdC2SSynmsg:
                // Relayed unchanged to every member of the sender's room, the sender included.
                if (s.Room != null) foreach (Session member in Members(s.Room)) Send(member, MsgHead.MsgIdS2CSynmsg, body);
                // A match's end (story over, arena over, challenge result) ends its room with no leave notice: each
                // member goes home from its result view.
                SynType syn = (SynType)BinaryPrimitives.ReadInt16LittleEndian(SynRequest.Parser.ParseFrom(body).Contents.Span);
                if (s.Room != null && (syn == SynType.StoryOver || syn == SynType.ArenaOver || syn == SynType.ChallengeResult)) Dissolve(s.Room);
                break;
        }
    }

    /// <summary>
    /// A first login creates the account; a login of an account already online elsewhere takes it over.
    /// </summary>
    private void Login(Session s, LoginRequest request)
    {
        Account account = accounts.Find(request.LoginId) ?? NewAccount(request.LoginId);
        foreach (Session other in sessions.Values.Where(o => o != s && o.Account == account))
        {
            Leave(other);
            other.Account = null;
        }
        if (s.Account != account) Leave(s);
        s.Account = account;
        LoginResponse response = new LoginResponse { GameInfo = account.Info };
        response.MailTitleList.Add(account.Mails.Select(Title));
        Send(s, MsgHead.MsgIdS2CLogin, response);
    }

    /// <summary>
    /// A new account: no run yet (IsDead, so the client starts one), the guide to play, the free roles of the
    /// Player table (role 1 if none) each with slot 0 open, free timer slots, every world of the World table
    /// at level 1, and a welcome mail.
    /// </summary>
    private Account NewAccount(string openId)
    {
        GameInfo g = new GameInfo { IsDead = true, IsGuide = true, DiamondReward = StartDiamonds };
        List<uint> roles = tables.Rows("Player").Where(r => r["Level"] == "1" && r["UnlockType"] == "1").Select(r => Tables.Num(r, "Id")).ToList();
        if (roles.Count == 0) roles.Add(1);
        g.RoleId = roles.Min();
        foreach (uint role in roles) AddRole(g, role);
        for (uint slot = 0; slot < TimerSlots; slot++) g.UnlockingItems.Add(new UnlockItem { Slot = slot });
        List<uint> worlds = tables.Rows("World").Select(r => Tables.Num(r, "Id")).ToList();
        g.WorldLevels.Add((worlds.Count > 0 ? worlds : new List<uint> { 1 }).Select(w => new WorldLevel { Id = w, Level = 1 }));
        Account account = accounts.Create(openId, g);
        AddMail(account, "Welcome", "A gift for the road ahead.", new ItemInfo { ItemId = DiamondItem, ItemNum = WelcomeDiamonds });
        dirty = true;
        return account;
    }

    private static void AddRole(GameInfo g, uint role)
    {
        g.UnlockActors.Add(role);
        ActorEquip equip = new ActorEquip { RoleId = role };
        equip.EquipSlot.Add(new EquipSlot { Slot = 0, LockType = LockType.Unlocked });
        g.ActorEquip.Add(equip);
    }

    /// <summary>
    /// Player table, row Id/Level 1: UnlockType 2 costs UnlockValue diamonds, 1 is free, 0 can't be unlocked.
    /// </summary>
    private void UnlockRole(Session s, uint role)
    {
        GameInfo g = s.Account.Info;
        var row = tables.Find("Player", "Id", role, "Level", 1);
        uint type = Tables.Num(row, "UnlockType");
        uint cost = type == 2 ? Tables.Num(row, "UnlockValue") : 0;
        bool ok = type != 0 && !g.UnlockActors.Contains(role) && Spend(g, cost);
        if (ok) AddRole(g, role);
        Send(s, MsgHead.MsgIdS2CUnlockrole, new UnlockRoleResponse { RetCode = ok ? 0u : 1, RoleId = role });
        if (ok && cost > 0) NotifyDiamond(s);
    }

    /// <summary>
    /// Free once the Item table's TimeCost has passed since the start, else the share of TreasureCost left,
    /// rounded up (as ItemUnlockItem shows it).
    /// </summary>
    private void UnlockedItem(Session s, uint item)
    {
        GameInfo g = s.Account.Info;
        UnlockItem slot = g.UnlockingItems.FirstOrDefault(u => u.ItemId == item && item != 0);
        var row = tables.Find("Item", "Id", item);
        uint timeCost = Tables.Num(row, "TimeCost");
        long elapsed = Math.Max(0, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (slot?.StartTime ?? 0));
        uint cost = elapsed >= timeCost ? 0 : (uint)Math.Ceiling((1 - elapsed / (double)timeCost) * Tables.Num(row, "TreasureCost"));
        bool ok = slot != null && Spend(g, cost);
        if (ok) Unlock(g, item);
        Send(s, MsgHead.MsgIdS2CUnlockeditem, new UnlockedItemResponse { RetCode = ok ? 0u : 1, ItemId = item });
        if (ok && cost > 0) NotifyDiamond(s);
    }

    /// <summary>
    /// EquipSlot table, row Id = role, the slot's part of each '|' list: Type 1 is free with Param1 monsters
    /// killed in total, else Param2 diamonds; Type 2 costs Param1 diamonds.
    /// </summary>
    private void UnlockEquipSlot(Session s, uint role, uint slot)
    {
        GameInfo g = s.Account.Info;
        ActorEquip equip = g.ActorEquip.FirstOrDefault(e => e.RoleId == role);
        var row = tables.Find("EquipSlot", "Id", role);
        EquipSlot current = equip?.EquipSlot.FirstOrDefault(e => e.Slot == slot);
        uint type = Tables.Num(row, "Type", (int)slot), param1 = Tables.Num(row, "Param1", (int)slot), param2 = Tables.Num(row, "Param2", (int)slot);
        uint kills = (uint)g.MonsterKillsTotal.Sum(k => k.KillNum);
        uint cost = type == 1 ? (kills >= param1 ? 0 : param2) : type == 2 ? param1 : 0;
        bool ok = equip != null && row != null && row["Type"].Split('|').Length > slot && current?.LockType != LockType.Unlocked && Spend(g, cost);
        if (ok && current == null) equip.EquipSlot.Add(new EquipSlot { Slot = slot, LockType = LockType.Unlocked });
        else if (ok) current.LockType = LockType.Unlocked;
        Send(s, MsgHead.MsgIdS2CUnlockequipSlot, new UnlockEquipSlotResponse { RetCode = ok ? 0u : 1, RoleId = role, Slot = slot });
        if (ok && cost > 0) NotifyDiamond(s);
    }

    /// <summary>
    /// A held key becomes used and raises the world levels its Item row's ParamValue names ("world_level|...").
    /// </summary>
    private void UseKey(Session s, uint key)
    {
        GameInfo g = s.Account.Info;
        bool ok = g.WorldKeys.Remove(key);
        if (ok)
        {
            if (!g.UsedWorldKeys.Contains(key)) g.UsedWorldKeys.Add(key);
            foreach (string pair in (tables.Find("Item", "Id", key)?["ParamValue"] ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('_');
                foreach (WorldLevel level in g.WorldLevels.Where(w => w.Id == uint.Parse(parts[0]))) level.Level = uint.Parse(parts[1]);
            }
        }
        Send(s, MsgHead.MsgIdS2CUsekey, new UseKeyResponse { RetCode = ok ? 0u : 1, ItemId = key });
    }

    /// <summary>
    /// A diamond revive costs the Parameter "2" ladder's step for the run's diamond revives so far (the last
    /// step beyond its end); an ad revive is free. The reply goes to the requester.
    /// </summary>
    private void Revive(Session s, ReviveRequest request)
    {
        GameInfo g = s.Account.Info;
        ShortInfo run = g.ShortInfo ?? new ShortInfo();
        uint cost = 0;
        if (request.ReviveType == ReviveType.Diamond)
        {
            string[] ladder = (tables.Find("Parameter", "Id", 2)?["Value"] ?? "0").Split('|');
            cost = uint.Parse(ladder[Math.Min((int)run.ReviveByDiamond, ladder.Length - 1)]);
        }
        bool ok = Spend(g, cost);
        if (ok && g.ShortInfo != null)
        {
            // Alive again in the saved run, whose revive counts the client raises as well.
            g.IsDead = false;
            if (request.ReviveType == ReviveType.Diamond) run.ReviveByDiamond++;
            else run.ReviveByAds++;
        }
        Send(s, MsgHead.MsgIdS2CRevive, new ReviveResponse { RetCode = ok ? 0u : 1, ReviveType = request.ReviveType, Uid = request.Uid });
        if (ok && cost > 0) NotifyDiamond(s);
    }

    /// <summary>
    /// Shop table: CostType 2 goods cost Price diamonds; CostType 1 (real money) is refused, billing is not
    /// rebuilt. Type 1 gives Num diamonds, Type 2 the item.
    /// </summary>
    private void Buy(Session s, uint shopId)
    {
        GameInfo g = s.Account.Info;
        var row = tables.Find("Shop", "ShopId", shopId);
        bool ok = Tables.Num(row, "CostType") == 2 && Spend(g, Tables.Num(row, "Price"));
        if (ok && Tables.Num(row, "Type") == 1) g.DiamondCharge += Tables.Num(row, "Num");
        if (ok && Tables.Num(row, "Type") == 2 && !g.UnlockItems.Contains(Tables.Num(row, "ItemId"))) g.UnlockItems.Add(Tables.Num(row, "ItemId"));
        Send(s, MsgHead.MsgIdS2CShopBuy, new BuyItemResponse { RetCode = ok ? 0u : 1, ShopId = shopId });
        if (ok) NotifyDiamond(s);
    }

    /// <summary>
    /// The reply tells whether the mail was read before; the first read grants its items.
    /// </summary>
    private void ReadMail(Session s, uint mailId)
    {
        GameInfo g = s.Account.Info;
        MailInfo mail = s.Account.Mails.FirstOrDefault(m => m.MailId == mailId);
        if (mail == null) return;
        Send(s, MsgHead.MsgIdS2CMailRead, new ReadMailResponse { MailInfo = mail.Clone() });
        if (mail.IsRead) return;
        mail.IsRead = true;
        foreach (ItemInfo item in mail.MailItems)
        {
            if (item.ItemId == DiamondItem) g.DiamondReward += item.ItemNum;
            else Unlock(g, item.ItemId);
        }
        if (mail.MailItems.Any(i => i.ItemId == DiamondItem)) NotifyDiamond(s);
    }

    /// <summary>
    /// An item leaves the locked list and its timer slot, and joins the unlocked list.
    /// </summary>
    private static void Unlock(GameInfo g, uint item)
    {
        g.LockItems.Remove(item);
        if (!g.UnlockItems.Contains(item)) g.UnlockItems.Add(item);
        UnlockItem slot = g.UnlockingItems.FirstOrDefault(u => u.ItemId == item);
        if (slot != null) slot.ItemId = 0;
    }

    /// <summary>
    /// Takes the cost from the reward diamonds first, then the charged ones; false (nothing taken) when short.
    /// </summary>
    private static bool Spend(GameInfo g, uint cost)
    {
        if ((ulong)g.DiamondCharge + g.DiamondReward < cost) return false;
        uint fromReward = Math.Min(cost, g.DiamondReward);
        g.DiamondReward -= fromReward;
        g.DiamondCharge -= cost - fromReward;
        return true;
    }

    private void NotifyDiamond(Session s)
    {
        Send(s, MsgHead.MsgIdS2CNotifyDiamond, new DiamondNotify { DiamondCharge = s.Account.Info.DiamondCharge, DiamondReward = s.Account.Info.DiamondReward });
    }

    private static MailInfo AddMail(Account account, string title, string content, params ItemInfo[] items)
    {
        MailInfo mail = new MailInfo { MailId = account.Mails.Select(m => m.MailId).DefaultIfEmpty().Max() + 1, MailTitle = title, MailContent = content };
        mail.MailItems.Add(items);
        account.Mails.Add(mail);
        return mail;
    }

    /// <summary>
    /// The list entry of a mail; the send time is the mail id, so newer mails sort first.
    /// </summary>
    private static MailTitle Title(MailInfo mail)
    {
        return new MailTitle { MailId = mail.MailId, MailTitle_ = mail.MailTitle, MailSendTime = mail.MailId, IsRead = mail.IsRead };
    }

    private void CreateRoom(Session s, RoomMode mode)
    {
        string code;
        do code = Random.Shared.Next(100000, 1000000).ToString();
        while (rooms.Values.Any(r => r.Info.RoomCode == code));
        Room room = new Room { Info = new RoomInfo { RoomId = nextRoomId++, RoomCode = code, RoomMode = mode, HostId = s.Account.Info.UserId } };
        room.Info.UserInfos.Add(User(s.Account.Info));
        rooms[room.Info.RoomId] = room;
        s.Room = room;
        Send(s, MsgHead.MsgIdS2CCreateroom, new GetRoomInfoResponse { RoomInfo = room.Info });
    }

    /// <summary>
    /// The joiner gets the room; the members before it get the joiner.
    /// </summary>
    private void Join(Session s, Room room)
    {
        UserInfo user = User(s.Account.Info);
        foreach (Session member in Members(room)) Send(member, MsgHead.MsgIdS2CNotifyEnterroom, new EnterRoomNotify { UserInfo = user });
        room.Info.UserInfos.Add(user);
        s.Room = room;
        Send(s, MsgHead.MsgIdS2CEnterroom, new GetRoomInfoResponse { RoomInfo = room.Info });
    }

    /// <summary>
    /// What the game start needs of a member: its role with that role's slots, and for the host's story
    /// worlds its world levels, used keys and unlocked items.
    /// </summary>
    private static UserInfo User(GameInfo g)
    {
        UserInfo user = new UserInfo { UserId = g.UserId, RoleId = g.RoleId, ActorEquip = g.ActorEquip.FirstOrDefault(e => e.RoleId == g.RoleId)?.Clone() ?? new ActorEquip { RoleId = g.RoleId } };
        user.WorldLevels.Add(g.WorldLevels.Select(w => w.Clone()));
        user.UsedWorldKeys.Add(g.UsedWorldKeys);
        user.UnlockItems.Add(g.UnlockItems);
        return user;
    }

    /// <summary>
    /// Out of its room, if any (none: nothing happens). The host leaving ends the room for all. Everyone who was
    /// in it, the leaver included, is told the leaver's id.
    /// </summary>
    private void Leave(Session s)
    {
        Room room = s.Room;
        if (room == null) return;
        uint userId = s.Account.Info.UserId;
        List<Session> members = Members(room);
        if (room.Info.HostId == userId) Dissolve(room);
        else
        {
            room.Info.UserInfos.Remove(room.Info.UserInfos.First(u => u.UserId == userId));
            s.Room = null;
        }
        foreach (Session member in members) Send(member, MsgHead.MsgIdS2CNotifyLeaveroom, new LeaveRoomNotify { UserId = userId });
    }

    private void Dissolve(Room room)
    {
        foreach (Session member in Members(room)) member.Room = null;
        rooms.Remove(room.Info.RoomId);
    }

    private List<Session> Members(Room room)
    {
        return sessions.Values.Where(s => s.Room == room).ToList();
    }

    private void Broadcast(Room room, MsgHead msg, IMessage body)
    {
        foreach (Session member in Members(room)) Send(member, msg, body);
    }

    private void Send(Session s, MsgHead msg, IMessage body)
    {
        Send(s, msg, body.ToByteArray());
    }

    private void Send(Session s, MsgHead msg, byte[] body)
    {
        uint userId = s.Account?.Info.UserId ?? 0;
        byte[] frame = new byte[9 + body.Length];
        frame[0] = (byte)DefaultMessageIDTypes.ID_USER_PACKET_ENUM;
        BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(1), (int)msg);
        BinaryPrimitives.WriteUInt32LittleEndian(frame.AsSpan(5), userId);
        body.CopyTo(frame, 9);
        BitStream stream = new BitStream();
        stream.Write(frame, (uint)frame.Length);
        peer.Send(stream, PacketPriority.HIGH_PRIORITY, PacketReliability.RELIABLE_ORDERED, (char)0, s.Address, false);
    }
}
