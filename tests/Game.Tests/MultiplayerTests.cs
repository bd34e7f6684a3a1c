/*
 * Drives the game's multiplayer flow end to end. A GameServer from the server assembly runs in the
 * test process, the game logs in through its own UI and network code, and the second player is a
 * raw RakNet client in Other that writes and reads the protocol bytes itself. Each test logs the
 * game in first, directly or through Match, and only then connects an Other, because Other needs
 * the running server's Port. Lobby actions go through the game's views, while the Other's requests
 * and sync payloads are built by hand and its replies are awaited with Expect. Waiting is done
 * frame by frame with View and the base class's Until.
 */
extern alias server;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Google.Protobuf;
using RakNet;
using UnityEngine;

/// <summary>
/// The lobby and a match start, the game logged in from the boot scene against the server stand-in in the same
/// process, the other member a plain protocol client (the game keeps one player's state in statics).
/// </summary>
public class MultiplayerTests : Online
{
    public MultiplayerTests() : base("mult")
    {
    }

    /// <summary>The other player: the wire format spoken through the RakNet replacement.</summary>
    private class Other
    {
        /// <summary>
        /// Each Other owns its own peer and so its own single connection to the server.
        /// </summary>
        private readonly RakPeerInterface peer = RakPeerInterface.GetInstance();
        public readonly uint UserId;

        /// <summary>
        /// Connects and logs in before returning, so UserId is set once the constructor ends; every
        /// wait inside can throw TimeoutException.
        /// </summary>
        public Other(int port)
        {
            // At most one connection, on one default socket descriptor.
            peer.Startup(1, new SocketDescriptor(), 1);
            peer.Connect("127.0.0.1", (ushort)port, string.Empty, 0);
            // The first packet after connecting is read and dropped before the login request goes
            // out.
            Next();
            Send(MsgHead.MsgIdC2SLogin, new LoginRequest { LoginPlatform = Platform.Wechat, LoginId = "other" });
            // Expect skips anything that arrives before the login reply. UserId is the id the
            // server gave this account, used later to find its hero and to address sync messages.
            UserId = LoginResponse.Parser.ParseFrom(Expect(MsgHead.MsgIdS2CLogin)).GameInfo.UserId;
        }

        /// <summary>
        /// Client-to-server frame: the byte 134, a ushort length and the Head message carrying the
        /// id, then a ushort length and the body's protobuf bytes.
        /// </summary>
        public void Send(MsgHead msg, IMessage body)
        {
            byte[] head = new Head { MsgType = (uint)msg }.ToByteArray(), bytes = body.ToByteArray();
            BitStream stream = new BitStream();
            stream.Write((byte)134);
            stream.Write((ushort)head.Length);
            stream.Write(head, (uint)head.Length);
            stream.Write((ushort)bytes.Length);
            stream.Write(bytes, (uint)bytes.Length);
            // Reliable and ordered on channel 0, sent as a broadcast with the unassigned address,
            // which reaches every connected system; for this peer that is only the server.
            peer.Send(stream, PacketPriority.HIGH_PRIORITY, PacketReliability.RELIABLE_ORDERED, (char)0, RakNet.RakNet.UNASSIGNED_SYSTEM_ADDRESS, true);
        }

        private byte[] Next()
        {
            // Polls every 2 ms for at most 5 seconds. The deadline restarts on each call, so a
            // caller looping over Next keeps waiting as long as packets keep coming.
            for (DateTime end = DateTime.UtcNow.AddSeconds(5); DateTime.UtcNow < end; Thread.Sleep(2))
            {
                Packet packet = peer.Receive();
                // Raw packet bytes of any kind are returned; Expect does the filtering.
                if (packet != null) return packet.data;
            }
            throw new TimeoutException();
        }

        /// <summary>The body of the next message with this id; others before it are skipped.</summary>
        public byte[] Expect(MsgHead msg)
        {
            byte[] data;
            // Server-to-client frames start with 134 and a big-endian message id in bytes 1 to 4.
            // Any other packet, or any other id, is dropped and the next one read.
            do data = Next();
            while (data[0] != 134 || BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(1)) != (int)msg);
            // Skipping 9 bytes drops the leading byte, the 4-byte id and the 4-byte user id that
            // follows, leaving only the protobuf body.
            return data.Skip(9).ToArray();
        }
    }

    private void LogIn()
    {
        // Must run before any Other is made, since Others connect to game.Port; the server is
        // started with HeartbeatSeconds 0 and a 0.5-second CountdownSeconds.
        game = Serve(new server::GameServer { HeartbeatSeconds = 0, CountdownSeconds = 0.5 });
        LogInWX(600);
        Until(() => WindowManager.Instance.HasWindow("MainUI"));
    }

    private static T View<T>(string key) where T : Component
    {
        // A window that is registered but whose view object is inactive doesn't count; only then
        // is the view's component of type T returned.
        Until(() => WindowManager.Instance.HasWindow(key) && UIManager.Instance.viewDic[key].activeInHierarchy);
        return UIManager.Instance.viewDic[key].GetComponent<T>();
    }

    /// <summary>The lobby as the home's guard opens it.</summary>
    private static MultRoomView Lobby()
    {
        // The action event is dispatched directly and one frame runs before the main UI's action
        // is pressed, which then opens the lobby view.
        EventSystem.DispatchEvent(EventType.ActionEvent, new object[] { SceneEventType.NpcEvent, null, (uint)NpcEventType.MultPlayer, "" });
        Host.Step();
        MainUI.Instance.DoAction();
        return View<MultRoomView>("MultRoomView");
    }

    [Fact]
    public void AHostStartsAStoryMatchWithAGuestBothGetOneSeedAndTheGuestsMoveArrives()
    {
        LogIn();
        // The guest connects only after the game has logged in.
        Other guest = new Other(game.Port);
        MultRoomView lobby = Lobby();
        lobby.CreateRoom();
        MultRoomWaitingView waiting = View<MultRoomWaitingView>("MultRoomWaitingView");
        // Once the room is created, the lobby must be closed or at least inactive.
        Assert.False(WindowManager.Instance.HasWindow("MultRoomView") && lobby.gameObject.activeInHierarchy);
        Assert.Equal(LanguageManager.GetText("210084"), waiting.titleTxt.text);
        // The waiting text shows the code the server assigned, as held in NetProxy.roomInfo.
        Assert.Contains(NetProxy.roomInfo.RoomCode, waiting.waitingTxt.text);

        // Starting alone is refused, and the only sign of it is a toast, checked as the last one
        // shown.
        waiting.StartGame();
        Until(() => toasts.Count > 0);
        Assert.Equal(LanguageManager.GetText("玩家人数不足"), toasts.Last());

        guest.Send(MsgHead.MsgIdC2SEnterroom, new EnterRoomRequest { RoomId = NetProxy.roomInfo.RoomId });
        // The guest joins by room id, and its reply lists two members: the game and the guest.
        Assert.Equal(2, GetRoomInfoResponse.Parser.ParseFrom(guest.Expect(MsgHead.MsgIdS2CEnterroom)).RoomInfo.UserInfos.Count);
        // Slot 1 shows a name while slot 2 stays hidden, so two members fill exactly two slots.
        Until(() => waiting.multRoomPlayers[1].playerName.gameObject.activeSelf);
        Assert.False(waiting.multRoomPlayers[2].playerName.gameObject.activeSelf);

        // With two members the start goes through. The guest gets the ready notice first, the
        // start button hides and the waiting text ends with text 210105, then the start notice
        // carries the seed.
        waiting.StartGame();
        guest.Expect(MsgHead.MsgIdS2CNotifyGamestartReady);
        Until(() => !waiting.startBtn.activeSelf && waiting.waitingTxt.text.EndsWith(LanguageManager.GetText("210105")));
        uint seed = GameStartNotify.Parser.ParseFrom(guest.Expect(MsgHead.MsgIdS2CNotifyGamestart)).RandomCode;
        // The match is running once the game is in multiplayer mode, has its own hero and has
        // spawned the guest's hero as a Player.
        Until(() => NetProxy.isMultPlayer && GameData.myself != null && SceneBase.Find(guest.UserId) is Player);
        // Both ids, and only those, have actor data; ordering both sides makes the comparison
        // ignore key order.
        Assert.Equal(new[] { NetProxy.userId, guest.UserId }.OrderBy(u => u), NetProxy.actorDatas.Keys.OrderBy(u => u));
        // The map was drawn from the server's seed: the same draws give the same rooms.
        int[] rooms = MapRoom.roomDic.Keys.ToArray();
        // Reseeding with the server's seed and repeating the world draw, then entering again, must
        // rebuild the same room keys. ToList makes sure the draw is fully enumerated before
        // EnterScene.
        MathUtil.SetSeed((int)seed);
        CommonUtil.GetRandWorlds(NetProxy.worldLevels, NetProxy.usedWorldKeys).ToList();
        Singleton<MapManager>.Instance.EnterScene(1, 1, 1, 1);
        Until(() => MapRoom.roomDic.Count == rooms.Length && SceneBase.Find(guest.UserId) is Player);
        Assert.Equal(rooms, MapRoom.roomDic.Keys.ToArray());

        Actor other = (Actor)SceneBase.Find(guest.UserId);
        // A type 5 sync payload from the guest: its id, the current world level, the target x and
        // y one unit right of its hero, and a float 0.
        ByteBuffer move = new ByteBuffer(false);
        move.WriteShort(5);
        move.WriteUInt(guest.UserId);
        move.WriteUInt(Singleton<MapManager>.Instance.currWorldLevel);
        Vector2 to = (Vector2)other.transform.position + Vector2.right;
        move.WriteFloat(to.x);
        move.WriteFloat(to.y);
        move.WriteFloat(0);
        guest.Send(MsgHead.MsgIdC2SSynmsg, new SynRequest { RoomId = NetProxy.roomInfo.RoomId, UserId = guest.UserId, Contents = ByteString.CopyFrom(move.ToBytes()) });
        // The move has arrived when the guest's hero takes that point as its destination, compared
        // exactly because the same floats are written and read.
        Until(() => (Vector2)other.destination == to);
    }

    [Fact]
    public void ARoomIsFoundByItsCodeJoinedAndGoneWhenItsHostLeaves()
    {
        LogIn();
        Other host = new Other(game.Port);
        // Here the Other hosts an Arena room, so the game is the one joining.
        host.Send(MsgHead.MsgIdC2SCreateroom, new CreateRoomRequest { RoomMode = RoomMode.Arena });
        RoomInfo room = GetRoomInfoResponse.Parser.ParseFrom(host.Expect(MsgHead.MsgIdS2CCreateroom)).RoomInfo;
        MultRoomView lobby = Lobby();
        lobby.SearchRoom();
        MultSearchView search = View<MultSearchView>("MultSearchView");
        // Any code except the room's own: 100000, or 100001 when the room happens to have 100000.
        search.inputField.text = room.RoomCode == "100000" ? "100001" : "100000";
        search.EnterRoom();
        Until(() => toasts.Count > 0);
        // An unknown code gives toast 210101 and keeps the search result hidden.
        Assert.Equal(LanguageManager.GetText("210101"), toasts.Last());
        Assert.False(search.searchObj.activeSelf);

        search.inputField.text = room.RoomCode;
        search.EnterRoom();
        Until(() => search.searchObj.activeSelf);
        // The found room's line: its code, the mode text, then label 210096 and 1/4, with the host
        // as its only member.
        Assert.Equal(room.RoomCode + " " + LanguageManager.GetText("210086") + "    " + LanguageManager.GetText("210096") + ":1/4", search.roomInfo.text);
        // A second EnterRoom, now that a room is shown, joins it.
        search.EnterRoom();
        MultRoomWaitingView waiting = View<MultRoomWaitingView>("MultRoomWaitingView");
        Assert.False(NetProxy.isHosting);
        Assert.Equal(LanguageManager.GetText("210100"), waiting.startTxt.text);
        // The host is told that the game's user id entered.
        Assert.Equal(NetProxy.userId, EnterRoomNotify.Parser.ParseFrom(host.Expect(MsgHead.MsgIdS2CNotifyEnterroom)).UserInfo.UserId);

        // When the host leaves, the game is back in the lobby, its room info is cleared, the
        // waiting view is hidden and toast 210097 is shown.
        host.Send(MsgHead.MsgIdC2SLeaveroom, new LeaveRoomRequest());
        View<MultRoomView>("MultRoomView");
        Assert.Null(NetProxy.roomInfo);
        Assert.False(waiting.gameObject.activeInHierarchy);
        Assert.Equal(LanguageManager.GetText("210097"), toasts.Last());
    }
    /// <summary>A match of this mode hosted by the game with the other player as its guest, once the game is in it.</summary>
    private Other Match(RoomMode mode)
    {
        LogIn();
        Other guest = new Other(game.Port);
        MultRoomView lobby = Lobby();
        // SelectRoom before CreateRoom sets the mode the room is created with.
        lobby.SelectRoom(mode);
        lobby.CreateRoom();
        MultRoomWaitingView waiting = View<MultRoomWaitingView>("MultRoomWaitingView");
        guest.Send(MsgHead.MsgIdC2SEnterroom, new EnterRoomRequest { RoomId = NetProxy.roomInfo.RoomId });
        Until(() => waiting.multRoomPlayers[1].playerName.gameObject.activeSelf);
        waiting.StartGame();
        // Returns only once both heroes exist and the main UI is back, so the caller starts inside
        // the match.
        Until(() => GameData.myself != null && SceneBase.Find(guest.UserId) is Player && WindowManager.Instance.HasWindow("MainUI"));
        return guest;
    }

    [Fact]
    public void AChallengeCallsItsWavesAndEndsInItsResultOnceTheLastIsCleared()
    {
        Match(RoomMode.Challenge);
        Assert.Equal(SceneType.Challenge, Singleton<MapManager>.Instance.sceneType);
        ChallengeStatus status = UIManager.Instance.viewDic["MainUI"].GetComponentInChildren<ChallengeStatus>();
        // Waves run in config order. Each must show its name and spawn enemies before all of them
        // are killed.
        foreach (ChallengeLevelVo wave in ChallengeLevelCFG.items)
        {
            Until(() => status.status.text == LanguageManager.GetText(wave.Wave) && Singleton<MapManager>.Instance.currRoom.enemys.Count > 0);
            // The enemies are copied first, since they leave currRoom.enemys as they die.
            Singleton<MapManager>.Instance.currRoom.enemys.ToList().ForEach(o => o.ReduceHp(100000u));
            // The room stays clear a moment before the next wave, so a guest sees it clear too.
            Host.Wait(0.5f);
            Assert.Empty(Singleton<MapManager>.Instance.currRoom.enemys);
        }
        ChallengeResultView result = View<ChallengeResultView>("ChallengeResultView");
        Assert.Equal(LanguageManager.GetText("210127"), result.titleTxt.text);
        // Multiplayer mode is already off while the challenge result is shown.
        Assert.False(NetProxy.isMultPlayer);
        // The close is tried only after 2.1 seconds, and then the game goes back home.
        Host.Wait(2.1f);
        result.Close();
        Until(() => Singleton<MapManager>.Instance.sceneType == SceneType.Home);
    }

    /// <summary>One sync message from the other client, sent as the host.</summary>
    private static void Syn(Other host, short type, params object[] fields)
    {
        ByteBuffer syn = new ByteBuffer(false);
        syn.WriteShort(type);
        foreach (object f in fields)
        {
            // Fields are written by their boxed type: uint with WriteUInt, int with WriteInt, and
            // anything else unboxed as float. A double or any other type therefore throws
            // InvalidCastException, so callers pass float values.
            if (f is uint u) syn.WriteUInt(u);
            else if (f is int i) syn.WriteInt(i);
            else syn.WriteFloat((float)f);
        }
        // Sent under the room and the Other's own user id.
        host.Send(MsgHead.MsgIdC2SSynmsg, new SynRequest { RoomId = NetProxy.roomInfo.RoomId, UserId = host.UserId, Contents = ByteString.CopyFrom(syn.ToBytes()) });
    }

    [Fact]
    public void OnAGuestTheHostsMonsterTakesTheHostsHpTotalNotTheGuestsOwnCountOfAHit()
    {
        LogIn();
        Other host = new Other(game.Port);
        // The Other creates a Challenge room and the game enters it through NetSend, so the game
        // is the guest; the host's ready request starts the match.
        host.Send(MsgHead.MsgIdC2SCreateroom, new CreateRoomRequest { RoomMode = RoomMode.Challenge });
        NetSend.EnterRoom(GetRoomInfoResponse.Parser.ParseFrom(host.Expect(MsgHead.MsgIdS2CCreateroom)).RoomInfo.RoomId);
        host.Expect(MsgHead.MsgIdS2CNotifyEnterroom);
        host.Send(MsgHead.MsgIdC2SGamestartrReady, new GameStartReadyRequest());
        Until(() => GameData.myself != null && SceneBase.Find(host.UserId) is Player && WindowManager.Instance.HasWindow("MainUI"));
        Assert.False(NetProxy.isHosting);

        Vector2 at = (Vector2)GameData.myself.transform.position + Vector2.right * 0.3f;
        // Type 30 is CreateMonster, laid out as in ProtocolTests: id 777, actor 1001, a spot 0.3
        // right of the game's hero, the enemy camp, the room id, two zero uints and a zero float.
        Syn(host, 30, 777u, 1001u, at.x, at.y, (int)CampType.Enemy, Singleton<MapManager>.Instance.currRoom.roomId, 0u, 0u, 0f);
        Until(() => SceneBase.Find(777) is Monster);
        Actor slime = (Actor)SceneBase.Find(777);
        uint full = slime.actorData.currHp;
        // On the guest a local hit leaves the host's monster untouched, while damage to the game's
        // own hero still applies: exactly 5 comes off.
        slime.ReduceHp(GameData.myself, GameData.myData.skills[0].skillVo);
        Assert.Equal(full, slime.actorData.currHp);
        uint hp = GameData.myself.actorData.currHp;
        GameData.myself.ReduceHp(5u);
        Assert.Equal(hp - 5, GameData.myself.actorData.currHp);

        // Type 24 with the id and a value sets the monster's hp: full minus 10 arrives as its new
        // hp.
        Syn(host, 24, 777u, full - 10);
        Until(() => slime.actorData.currHp == full - 10);
        // Type 12 with the id and a position is followed by the monster's death.
        Syn(host, 12, 777u, at.x, at.y);
        Until(() => slime.isDead);
    }

    [Fact]
    public void AnArenaRoundEndsWhenItsTimeRunsOutInTheResultOfItsScores()
    {
        Match(RoomMode.Arena);
        Assert.Equal(SceneType.Arena, Singleton<MapManager>.Instance.sceneType);
        // The hero's data is the one element pickups and the home fill.
        Assert.Same(GameData.myData, GameData.myself.actorData);
        // The ArenaStatus panel in the main UI is shown in an arena match.
        Assert.True(UIManager.Instance.viewDic["MainUI"].GetComponentInChildren<ArenaStatus>().main.activeSelf);
        // The player who breaks the star and takes it scores while its buff lasts.
        Until(() => UnityEngine.Object.FindObjectsOfType<ArenaStar>().Length > 0);
        ArenaStar star = UnityEngine.Object.FindObjectsOfType<ArenaStar>()[0];
        // Breaking the star and standing where it was gives the Arena buff.
        star.ReduceHp(100000u);
        GameData.myself.transform.position = star.transform.position;
        Until(() => GameData.myself.HasBuffType(BuffType.Arena));
        // Waits the round's length, ParamValue2 of the scene config, in seconds, so the round ends
        // on time.
        Host.Wait(uint.Parse(Singleton<MapManager>.Instance.currSceneVo.ParamValue2));
        ArenaResultView result = View<ArenaResultView>("ArenaResultView");
        Assert.Equal(LanguageManager.GetText("210132"), result.title.text);
        // The score is checked only within 10 to 29, since it depends on how long the buff has
        // run.
        Assert.InRange(GameData.myData.arenaScore, 10u, 29u);
        Assert.Equal(LanguageManager.GetText("800912"), result.topArenaResultItem.playerTitle.text);
        Assert.Equal(LanguageManager.GetText("800911"), result.arenaResultItems[0].playerTitle.text);
        Assert.False(result.arenaResultItems[1].gameObject.activeSelf);
    }

    [Fact]
    public void AnArenaDeathOffersAnUpgradeThatRaisesOneElementByALevelThenRevivesThePlayer()
    {
        Match(RoomMode.Arena);
        Player me = GameData.myself;
        // The two elements the home's avatar hands out.
        GameData.myData.elements = new List<uint> { 1, 2 };
        me.ReduceHp(100000u);
        ArenaDeathView death = View<ArenaDeathView>("ArenaDeathView");
        // Six levels per call: each of the two elements at trigger types 1, 2 and 3, in a fixed
        // order so that before and after line up.
        Func<uint[]> levels = () => GameData.myData.elements.SelectMany(e => new uint[] { 1, 2, 3 }.Select(t => DataManager.GetElementLevel(e, t))).ToArray();
        uint[] before = levels();
        death.SelectElement();
        // One element's trigger type goes up by exactly one level.
        Assert.Equal(1u, Assert.Single(before.Zip(levels(), (b, a) => a - b), d => d != 0));
        // The revive comes after the delay in parameter 34, in seconds.
        Host.Wait(float.Parse(ParameterCFG.items["34"].Value));
        Until(() => !me.isDead);
        Assert.False(WindowManager.Instance.HasWindow("ArenaDeathView") && death.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ADeadPlayersGhostRevivesThePlayerOnceItGathersFiveSouls()
    {
        Match(RoomMode.Story);
        Player me = GameData.myself;
        me.ReduceHp(100000u);
        // In a match, retreating from the result view leaves the dead player a ghost.
        View<LevelResultView>("LevelResultView").OnRetreat();
        Until(() => me.playerGhost != null);
        GhostTip tip = UIManager.Instance.viewDic["MainUI"].GetComponentInChildren<GhostTip>();
        Until(() => tip.main.activeSelf);
        // The tip is text 210244 with 5 filled in, the number of souls the ghost still needs.
        Assert.Equal(StringUtil.replace(LanguageManager.GetText("210244"), "5"), tip.text.text);
        // The ghost's shot hurts a monster, as the hero's casts do.
        Vector2 at = me.playerGhost.transform.position;
        Singleton<MapManager>.Instance.CreateActor(1001u, at + Vector2.right * 0.4f, CampType.Enemy, me.mapRoom.roomId);
        Until(() => me.mapRoom.enemys.Count == 1);
        Actor target = me.mapRoom.enemys[0];
        uint full = target.actorData.currHp;
        // Aims far to the right, holds the attack until a spell object exists, then lets go.
        me.playerGhost.AttackDirect(Vector2.right * 50);
        me.playerGhost.AttackState(true);
        Until(() => me.playerGhost.magicBase != null);
        me.playerGhost.AttackState(false);
        Until(() => target.actorData.currHp < full);
        target.ReduceHp(100000u);
        // Monsters that die while the player is dead leave souls; the ghost stands on them.
        for (int i = 0; i < 5; i++) Singleton<MapManager>.Instance.CreateActor(1001u, at, CampType.Enemy, me.mapRoom.roomId);
        Until(() => me.mapRoom.enemys.Count == 5);
        me.mapRoom.enemys.ToList().ForEach(o => o.ReduceHp(100000u));
        Until(() => !me.isDead);
        Assert.Equal(me.actorData.maxHp, me.actorData.currHp);
        Assert.False(me.isGhost);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PlayerGhost>());
    }

    [Fact]
    public void AGuestsHeroFirstIntoARoomSpawnsItOnTheHostWhileTheHostStaysInItsOwnRoom()
    {
        Other guest = Match(RoomMode.Story);
        MapRoom mine = GameData.myself.mapRoom;
        Actor other = (Actor)SceneBase.Find(guest.UserId);
        // Doors keep their MapRoomDoor in a private field, read by reflection. The chosen door
        // leads to another Normal room that has no enemies yet.
        MapRoomDoor door = UnityEngine.Object.FindObjectsOfType<Door>().Select(o => (MapRoomDoor)typeof(Door).GetField("roomDoor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o))
            .First(d => d.room2.type == RoomType.Normal && d.room2 != mine && d.room2.enemys.Count == 0);
        // direct 1, 2 and 3 map to up, down and left, and anything else to right: the step from
        // the opening into room2.
        Vector2 step = door.direct == 1 ? Vector2.up : door.direct == 2 ? Vector2.down : door.direct == 3 ? Vector2.left : Vector2.right;
        // The guest's hero as its moves place it: onto the opening, then into the room beyond.
        foreach (Vector2 cell in new[] { door.pos, door.pos + step * 1.5f })
        {
            // Position and destination are set together, as if the move had ended there, and one
            // frame runs per cell.
            other.transform.position = other.destination = MapManager.GetPos(cell);
            Host.Step();
        }
        // The guest's hero is now in room2 and that room's monsters spawn, yet the host's current
        // room stays its own.
        Assert.Same(door.room2, other.mapRoom);
        Until(() => door.room2.enemys.Count > 0);
        Assert.Same(mine, Singleton<MapManager>.Instance.currRoom);
    }

    [Fact]
    public void AStoryMatchEndsInTheFailSummaryOnceEveryPlayerIsDead()
    {
        Other guest = Match(RoomMode.Story);
        // A type 12 sync for the guest at position 0, 0; the game then sees the guest's hp reach
        // 0.
        ByteBuffer die = new ByteBuffer(false);
        die.WriteShort(12);
        die.WriteUInt(guest.UserId);
        die.WriteFloat(0);
        die.WriteFloat(0);
        guest.Send(MsgHead.MsgIdC2SSynmsg, new SynRequest { RoomId = NetProxy.roomInfo.RoomId, UserId = guest.UserId, Contents = ByteString.CopyFrom(die.ToBytes()) });
        Until(() => NetProxy.actorDatas[guest.UserId].currHp == 0);
        // With the guest already at 0 hp, the game's own death and retreat end the match in the
        // fail summary, with multiplayer off and no ghost.
        GameData.myself.ReduceHp(100000u);
        View<LevelResultView>("LevelResultView").OnRetreat();
        Assert.Equal(LanguageManager.GetText("210035"), View<LevelResultDetailView>("LevelResultDetailView").titleTxt.text);
        Assert.False(NetProxy.isMultPlayer);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PlayerGhost>());
        // The guest hears the end too.
        byte[] over;
        // Sync contents start with a little-endian short type. Every relayed sync is read until
        // one of type 44, and each Expect can wait up to 5 seconds.
        do over = SynRequest.Parser.ParseFrom(guest.Expect(MsgHead.MsgIdS2CSynmsg)).Contents.ToByteArray();
        while (BinaryPrimitives.ReadInt16LittleEndian(over) != 44);
    }
}
