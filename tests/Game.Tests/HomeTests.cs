/*
 * Checks the home windows of a logged-in account. Each test first calls LogIn, which starts a
 * fresh server with the heartbeat off and an optional diamond balance. It opens a window by key
 * through WindowManager, takes the component from UIManager's view dictionary and calls the
 * handlers the buttons would call. It then polls with Until or Frames until the server's reply
 * reaches NetProxy and DataManager. Refusals are checked by comparing the last toast with a
 * language entry.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The home windows' jobs, logged in from the boot scene against the server stand-in in the same process,
/// with the checkout's data folder; each window is opened as MainUI opens it and tapped through its handlers.
/// </summary>
public class HomeTests : Online
{
    public HomeTests() : base("home")
    {
    }

    /// <summary>Boots, taps the WeChat login, waits for the login reply, then steps the home's start.</summary>
    private void LogIn(uint diamonds = 0)
    {
        // HeartbeatSeconds is 0, and StartDiamonds sets the new account's opening balance.
        game = Serve(new server::GameServer { HeartbeatSeconds = 0, StartDiamonds = diamonds });
        // Notices come from the checkout's data folder, so the notice board has content.
        Msdk.WGPlatform.NoticeFile = Path.Combine(repo, "data", "notices.json");
        LogInWX(400);
        Frames(30);
    }

    /// <summary>Frames with time for the replies to arrive.</summary>
    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Step();
            // Sleeping 5 ms each frame gives the server thread time to reply, so 30 frames wait at
            // least 150 ms.
            System.Threading.Thread.Sleep(5);
        }
    }

    private static void Until(Func<bool> condition)
    {
        // Uses a bound of 400 for the base Until.
        Until(condition, 400);
    }

    private static T Open<T>(string key, params object[] args) where T : Component
    {
        WindowManager.Instance.OpenWindow(key, args);
        // OpenWindow stores the view in viewDic under its key. The indexer throws
        // KeyNotFoundException if the window did not open.
        return UIManager.Instance.viewDic[key].GetComponent<T>();
    }

    [Fact]
    public void MailIsListedUnreadFirstAndItsGiftGrantedOnTheFirstReadOnly()
    {
        LogIn();
        game.SendMail(NetProxy.userId, "Second", "Read me.");
        // Besides the "Welcome" mail, the server now sends a second one. Both are unread, and
        // "Second" is listed above "Welcome".
        Until(() => NetProxy.mailList.Count == 2);
        MailView view = Open<MailView>("MailView");
        Assert.Equal(new[] { "Second", "Welcome" }, view.mailItemList.ConvertAll(m => m.mailName.text));

        // Reading "Welcome" opens the detail view and grants 100 diamonds, shown as "x100".
        view.mailItemList[1].ReadMail();
        Until(() => view.subView2.activeSelf);
        Until(() => DataManager.Diamond == 100);
        Assert.Equal("Welcome", view.mailTitle.text);
        Assert.Equal("x100", view.mailRewardItems[0].itemNum.text);

        view.ShowMailList();
        Assert.Equal(new[] { "Second", "Welcome" }, view.mailItemList.ConvertAll(m => m.mailName.text));
        // Read again: the reply says it was read, so nothing more is granted.
        view.mailItemList[1].ReadMail();
        Until(() => view.subView2.activeSelf);
        // These 30 frames give a reply time to arrive, so a second grant would show up in the
        // check below.
        Frames(30);
        Assert.Equal(100u, DataManager.Diamond);
    }

    private void Refused(string id)
    {
        // Three frames let the refusal toast appear. The id is a language key, and only the latest
        // toast is compared.
        Frames(3);
        Assert.Equal(LanguageManager.GetText(id), toasts[toasts.Count - 1]);
    }

    [Fact]
    public void AHeroIsUnlockedWithEnoughDiamondsThenTakenAndTheViewCloses()
    {
        LogIn();
        PlayerView view = Open<PlayerView>("PlayerView", "2");
        // With a balance of 0, unlocking hero 2 is refused with 210185.
        view.Unlock();
        Refused("210185");

        // Reading mail 1 straight through NetSend collects its 100 diamonds without opening the
        // mail view.
        NetSend.ReadMail(1);
        Until(() => DataManager.Diamond == 100);
        // The second tap spends all 100 diamonds. Hero 2 joins UnlockActors, and the button text
        // becomes entry 210009.
        view.Unlock();
        Until(() => NetProxy.gameInfo.UnlockActors.Contains(2));
        Until(() => DataManager.Diamond == 0);
        Assert.Equal(LanguageManager.GetText("210009"), view.unlockBtnTxt.text);

        // Tapping the unlocked hero takes it as the role and closes the view.
        view.Unlock();
        Until(() => !WindowManager.Instance.HasWindow("PlayerView"));
        Assert.Equal(2u, NetProxy.gameInfo.RoleId);
    }

    [Fact]
    public void AccessoriesAreUnlockedByTimerOrDiamondsAndEquippedIntoFreeSlots()
    {
        // Starts with 100 diamonds, enough to rush one find and open a slot.
        LogIn(100);
        ItemView view = Open<ItemView>("ItemView");
        view.OpenEquipView();
        Assert.True(view.subView1.activeSelf);

        view.OpenUnlockView();
        // Opening the unlock view shows its guide overlay and records GuideAccessoryViewUnlock
        // among the flags.
        Assert.True(view.guide.activeSelf);
        Assert.Contains((uint)Flag.GuideAccessoryViewUnlock, NetProxy.gameInfo.Flags);
        // A find with no unlock time is ready at once; the one of an hour is rushed with diamonds.
        foreach (string id in new[] { "40001", "40004" })
        {
            view.SelectItem(ItemCFG.items[id], Vector3.zero);
            // Each find is started, and the test waits until the server lists it in
            // UnlockingItems.
            view.UnlockingItem();
            Until(() => NetProxy.gameInfo.UnlockingItems.Any(u => u.ItemId == uint.Parse(id)));
        }
        Frames(2);
        Assert.Equal(LanguageManager.GetText("1140001"), view.itemUnlockList[0].itemName.text);
        // The timer-free 40001 becomes collectable. Collecting it moves it to UnlockItems and
        // clears its highlight.
        Until(() => view.itemUnlockList[0].canGetEffects.activeSelf);
        view.itemUnlockList[0].Unlock();
        Until(() => NetProxy.gameInfo.UnlockItems.Count == 1);
        Frames(2);
        Assert.False(view.itemUnlockList[0].canGetEffects.activeSelf);
        // Rushing 40004 goes through the ItemUnlockView confirmation and costs 30, leaving 100 -
        // 30 = 70.
        view.itemUnlockList[1].Unlock();
        UIManager.Instance.viewDic["ItemUnlockView"].GetComponent<ItemUnlockView>().Sure();
        Until(() => NetProxy.gameInfo.UnlockItems.Count == 2);
        Until(() => DataManager.Diamond == 70);
        Refused("210211");

        // The next opening marks the newly unlocked ones, and only that one.
        view.OpenEquipView();
        // Only the first opening after an unlock shows the new mark. Opening again clears it.
        Assert.True(view.itemList[0].newObj.activeSelf);
        view.OpenEquipView();
        Assert.False(view.itemList[0].newObj.activeSelf);
        view.SelectItem(ItemCFG.items["40004"], Vector3.zero);
        // 40004 takes slot 0. With slot 1 still locked, equipping 40001 is refused with 210214.
        view.EquipItem();
        Until(() => DataManager.GetEquipItem(0) == 40004);
        view.SelectItem(ItemCFG.items["40001"], Vector3.zero);
        view.EquipItem();
        Refused("210214");

        // Slot 1 opens for 20 diamonds while fewer than 10 monsters are killed.
        view.itemEquipList[1].Unlock();
        UIManager.Instance.viewDic["ItemUnlockView"].GetComponent<ItemUnlockView>().Sure();
        Until(() => DataManager.HasUnlockEquipSlot(1));
        // 40001 is still selected, so equipping now puts it in the just-opened slot 1.
        view.EquipItem();
        Until(() => DataManager.GetEquipItem(1) == 40001);
        Assert.Contains(LanguageManager.GetText("1140001"), view.itemEquipList[1].itemName.text);
    }

    [Fact]
    public void GoodsOnSaleAreBoughtWithDiamondsAndRealMoneyGoodsStayUnpaid()
    {
        LogIn();
        ShopView view = Open<ShopView>("ShopView");
        // The shop lists three goods, and index 2 is the accessory.
        Assert.Equal(3, view.shopItemList.Count);
        ShopItem accessory = view.shopItemList[2];
        accessory.Buy();
        MakeSureView sure = UIManager.Instance.viewDic["MakeSureView"].GetComponent<MakeSureView>();
        // The purchase needs the MakeSureView confirmation, and with no diamonds it is refused
        // with 210185.
        sure.Sure();
        Refused("210185");

        NetSend.ReadMail(1);
        Until(() => DataManager.Diamond == 100);
        accessory.Buy();
        sure.Sure();
        // The accessory costs 50, taking 100 down to 50, and ends up in UnlockItems.
        Until(() => NetProxy.gameInfo.UnlockItems.Contains(40004));
        Until(() => DataManager.Diamond == 50);
        Refused("210048");

        // The first good is a real-money item. Confirming it only shows 210023, and DiamondCharge
        // stays 0.
        view.shopItemList[0].Buy();
        sure.Sure();
        Refused("210023");
        Assert.Equal(0u, NetProxy.gameInfo.DiamondCharge);
    }

    [Fact]
    public void AMonsterKilledSinceTheLastVisitShowsAndOpensItsDetail()
    {
        LogIn();
        MonsterView view = Open<MonsterView>("MonsterView");
        MonsterItem slime = view.monsterList[0];
        // With no kills recorded, the slime's icon is hidden and selecting it opens no detail.
        Assert.False(slime.icon.gameObject.activeSelf);
        slime.SelectActor();
        Assert.False(WindowManager.Instance.HasWindow("MonsterShowView"));

        view.Close();
        // The kill is added on the client side, and reopening the view rebuilds it from gameInfo.
        NetProxy.gameInfo.MonsterKillsTotal.Add(new MonsterKill { ActorId = 1001, KillNum = 3 });
        WindowManager.Instance.OpenWindow("MonsterView");
        Assert.True(slime.icon.gameObject.activeSelf);
        slime.SelectActor();
        MonsterShowView show = UIManager.Instance.viewDic["MonsterShowView"].GetComponent<MonsterShowView>();
        Assert.Equal(LanguageManager.GetText("800201"), show.actorName.text);
        // The kill count text begins with the three recorded kills.
        Assert.StartsWith("3/", show.killNum.text);
        Assert.True(show.weaknessList[0].gameObject.activeSelf);
    }

    [Fact]
    public void TheDaysPaperIsKeptAndTheNoticeBoardFallsBackWithoutNotices()
    {
        LogIn();
        NewspaperView paper = Open<NewspaperView>("NewspaperView");
        string today = paper.paper.text;
        // The day's paper is one of two entries. Reopening keeps the same one, and its choice is
        // stored in LocalManager.Newspaper.
        Assert.Contains(today, new[] { LanguageManager.GetText("803001"), LanguageManager.GetText("803002") });
        paper.Close();
        WindowManager.Instance.OpenWindow("NewspaperView");
        Assert.Equal(today, paper.paper.text);
        Assert.NotEqual(0, LocalManager.Newspaper);

        BoardCastView board = Open<BoardCastView>("BoardCastView");
        // With the notices file, the title is "Notice".
        Assert.Equal("Notice", board.title.text);
        board.Close();
        // This points at a file the test never writes, and the board falls back to entry 210219.
        Msdk.WGPlatform.NoticeFile = Path.Combine(folder, "none.json");
        WindowManager.Instance.OpenWindow("BoardCastView");
        Assert.Equal(LanguageManager.GetText("210219"), board.title.text);
    }

    [Fact]
    public void AWorldKeyIsShownWhenFoundAndUsedAtTheShrineToRaiseItsWorldAndTheLastOpensTheHiddenWorld()
    {
        LogIn();
        List<object> dialogues = new List<object>();
        DelegateEvent.EventHandler said = e => dialogues.Add((e.data as object[])[1]);
        EventSystem.AddEvent(EventType.ShowDialogue, said);
        GameObject shrine = new GameObject("WorldKey");
        // The shrine is built inactive so its fields are set before it wakes. Disabling it
        // afterwards stops its own per-frame updates.
        shrine.SetActive(false);
        WorldKey key = shrine.AddComponent<WorldKey>();
        key.keyHole = new GameObject("KeyHole");
        key.keys = Enumerable.Range(1, 4).Select(i => new GameObject("Key" + i)).ToList();
        shrine.SetActive(true);
        key.enabled = false;
        // With no key held, OpenWorld only raises a ShowDialogue event. The text in slot 1 of its
        // data array is collected.
        key.OpenWorld();
        Frames(2);
        // The handler is removed so it cannot hear later tests' dialogues.
        EventSystem.RemoveEvent(EventType.ShowDialogue, said);
        Assert.Equal(LanguageManager.GetText("210189"), dialogues[0]);

        // A key picked up from the floor is a world key, not an item.
        MapManager.Instance.CreateDropItem(50001, 1, GameData.myself.transform.position + Vector3.right);
        DropItem drop = UnityEngine.Object.FindObjectsOfType<DropItem>()[0];
        Host.Wait(0.5f);
        Until(() =>
        {
            // The hero is held on the drop until it is picked up and WorldKeyView opens.
            if (drop != null) GameData.myself.transform.position = drop.transform.position;
            return WindowManager.Instance.HasWindow("WorldKeyView");
        });
        // The pickup adds nothing to UnlockItems.
        Assert.Empty(NetProxy.gameInfo.UnlockItems);
        // The key description is checked 2.1 s after the view opens. The view closes within
        // another 3 s.
        Host.Wait(2.1f);
        Assert.Contains(LanguageManager.GetText("1150001"), UIManager.Instance.viewDic["WorldKeyView"].GetComponent<WorldKeyView>().keyDesc.text);
        Host.Wait(3);
        Assert.False(WindowManager.Instance.HasWindow("WorldKeyView"));

        // With the other worlds' keys used, this last one opens the hidden world to the run drawn on entering home.
        Assert.DoesNotContain(99u, NetProxy.shortInfo.Worlds);
        // Marking the other three world keys as used on the client makes 50001 the last one.
        NetProxy.gameInfo.UsedWorldKeys.Add(new uint[] { 50002, 50003, 50004 });
        key.OpenWorld();
        Until(() => NetProxy.gameInfo.UsedWorldKeys.Contains(50001));
        // Using it raises world 1 to level 2 and adds world 99 to the world list.
        Assert.Equal(2u, NetProxy.gameInfo.WorldLevels.First(w => w.Id == 1).Level);
        Assert.Equal(new uint[] { 1, 2, 3, 4, 99 }, NetProxy.shortInfo.Worlds);
        Host.Wait(3.1f);
        Assert.True(WindowManager.Instance.HasWindow("WorldKeyShowView"));
        Assert.True(key.keys[0].activeSelf);
    }

    [Fact]
    public void PauseKeepsTheSettingsListsTheCombosAndTheTwentySecondLanguageTapOpensTheGMTools()
    {
        LogIn();
        Language language = LanguageManager.language;
        bool sound = LocalManager.isSound, autoMagic = LocalManager.isAutoMagic;
        GameData.myData.elements.Clear();
        GameData.myData.elements.AddRange(new uint[] { 1, 2 });
        PauseView view = Open<PauseView>("PauseView");
        // The pause view stops time with a timeScale of 0.
        Assert.Equal(0, Time.timeScale);
        // With elements 1 and 2 held, only the first combo entry is shown.
        Assert.True(view.pauseSkills[0].gameObject.activeSelf);
        Assert.False(view.pauseSkills[1].gameObject.activeSelf);
        view.OnSoundHandle();
        view.OnAutoMagicHandle();
        Assert.Equal(!sound, LocalManager.isSound);
        Assert.Equal(!autoMagic, LocalManager.isAutoMagic);
        // Twenty-one language taps do not open the GM tools, but the twenty-second does.
        for (int i = 0; i < 21; i++) view.OnChangeLanguage();
        Assert.False(WindowManager.Instance.HasWindow("GMView"));
        view.OnChangeLanguage();
        Assert.True(WindowManager.Instance.HasWindow("GMView"));
        // The taps change the language, so it is set back before the text checks that follow.
        LanguageManager.language = language;

        // AddCoin brings both diamonds and gold coins to 1000.
        UIManager.Instance.viewDic["GMView"].GetComponent<GMView>().AddCoin();
        Until(() => DataManager.Diamond == 1000);
        Assert.Equal(1000u, NetProxy.shortInfo.GoldCoin);
        view.Close();
        // Closing the pause view restores timeScale to 1.
        Assert.Equal(1, Time.timeScale);
    }
}
