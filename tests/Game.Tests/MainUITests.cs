/*
 * Drives MainUI's action button through ActionEvent. An NPC shop payload sent as an object array
 * shows the button, and DoAction then opens ShopView. A bare SceneEventType.None payload hides the
 * button, and DoAction then opens nothing.
 */
using System.Collections.Generic;

public class MainUITests : DataFrames
{
    public override void Dispose()
    {
        base.Dispose();
        // The test writes this row into the static ActorCFG table, so it is taken out again after
        // each test.
        ActorCFG.items.Remove("77_1");
    }

    [Fact]
    public void TheActionButtonFollowsBothActionPayloads()
    {
        Write("prefabs/gui/MainUI.json", "{ \"components\": [ { \"type\": \"MainUI\" } ] }");
        NetProxy.gameInfo = new GameInfo();
        NetProxy.shortInfo = new ShortInfo();
        NetProxy.mailList = new List<MailTitle>();
        ActorCFG.items["77_1"] = new ActorVo { Id = 77, Level = 1, Skills = "" };
        GameData.myData = new ActorData(77);
        WindowManager.Instance.OpenWindow("MainUI");
        MainUI main = MainUI.Instance;

        EventSystem.DispatchEvent(EventType.ActionEvent, new object[] { SceneEventType.NpcEvent, null, (uint)NpcEventType.Shop, "" });
        // Dispatched events reach MainUI only when EventSystem.Update runs.
        EventSystem.Update();
        Assert.True(main.actionBtn.activeSelf);
        main.DoAction();
        Assert.True(WindowManager.Instance.HasWindow("ShopView"));

        WindowManager.Instance.CloseWindow("ShopView");
        EventSystem.DispatchEvent(EventType.ActionEvent, SceneEventType.None);
        EventSystem.Update();
        Assert.False(main.actionBtn.activeSelf);
        main.DoAction();
        Assert.False(WindowManager.Instance.HasWindow("ShopView"));
    }
}
