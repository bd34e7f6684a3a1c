/*
 * Logs in from the boot scene against an in-process GameServer and checks where each kind of
 * account lands. Returning writes an accounts.json before Boot, which starts the server and waits
 * for the login buttons. Each test then taps the WeChat login and waits on InHome or the scene
 * type. The tests cover a new account, returning accounts at world level 1 and 2, a dropped
 * connection restored on the same port, a server with no free connections, and mail pushed by the
 * server.
 */
extern alias server;
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Login to the home, from the boot scene as the start creates it, against the server stand-in in this process.</summary>
public class LoginTests : Online
{
    public LoginTests() : base("login")
    {
    }

    /// <summary>An account already played past the guide, its run at world level worldLevel.</summary>
    private void Returning(uint worldLevel, string flags = "1")
    {
        // The saved account uses open id "back" and user id 10009, with role 1 in world 1 at the
        // given level. Flags default to "1", and an empty string leaves the list empty. Tests call
        // this before Boot.
        File.WriteAllText(Path.Combine(folder, "accounts.json"), "{\"nextUserId\": 20000, \"accounts\": [{\"openId\": \"back\", \"gameInfo\": {\"userId\": 10009, \"roleId\": 1, "
            + "\"shortInfo\": {\"level\": 1, \"world\": 1, \"worldLevel\": " + worldLevel + ", \"worlds\": [1]}, \"flags\": [" + flags + "], \"unlockActors\": [1], \"unlockingItems\": [{}, {\"slot\": 1}], "
            + "\"worldLevels\": [{\"id\": 1, \"level\": 1}], \"actorEquip\": [{\"roleId\": 1, \"equipSlot\": [{\"lockType\": \"Unlocked\"}]}]}, \"mails\": []}]}");
    }

    private server::GameServer Serve(int at, uint maxConnections = 100)
    {
        // Passes through the port: Boot uses 0, and the reconnect test reuses the stopped server's
        // port.
        return Serve(new server::GameServer { MaxConnections = maxConnections }, at);
    }

    /// <summary>The server, the boot scene, and the frames until the login buttons show.</summary>
    private void Boot(string openId, uint maxConnections = 100)
    {
        game = Serve(0, maxConnections);
        Msdk.WGPlatform.OpenId = openId;
        Launch();
        // Also stops on isServerLimit, so a full server does not keep the wait going.
        Until(() => Loading.Instance.platform.activeSelf && (NetProxy.isConnected || NetProxy.isServerLimit));
    }

    private static void Until(Func<bool> done)
    {
        Until(done, 3000, 1);
    }

    private static bool InHome()
    {
        // Home means MainUI is open, the loading screen is hidden and the hero exists.
        return WindowManager.Instance.HasWindow("MainUI") && !Loading.Instance.gameObject.activeSelf && GameData.myself != null;
    }

    [Fact]
    public void ANewAccountLogsInToTheGuideSceneWithItsHeroInPlace()
    {
        Boot("new");
        Loading.Instance.LoginWX();
        Until(InHome);

        Assert.Equal("GuideScene", MapManager.Instance.currRoom.mapPrefabAsset.name);
        Assert.Equal(NetProxy.gameInfo.RoleId, GameData.myself.actorData.cfgId);
        // The new hero stands at grid cell (24, 40), converted to a world position by
        // MapManager.GetPos.
        Assert.Equal(MapManager.GetPos(new Vector2(24, 40)), (Vector2)GameData.myself.transform.position);
        Assert.NotNull(GameData.myself.headBar);
    }

    [Fact]
    public void AReturningAccountWalksIntoCity1()
    {
        // With flags empty, the shop guide has not run yet, so it runs on this login.
        Returning(1, "");
        Boot("back");
        Loading.Instance.LoginWX();
        Until(InHome);
        Assert.Equal("City1", MapManager.Instance.currRoom.mapPrefabAsset.name);
        // The tip begins with the colour tag and entry 210217 with its "{0}" placeholder removed.
        Assert.StartsWith("<color=#f4eedb>" + LanguageManager.GetText("210217").Replace("{0}", ""), MainUI.Instance.GetComponentInChildren<GetItemTip>().text.text);
        // The shop guide runs once: its end records its flag.
        Until(() => !GameData.myself.isForbidOprate);
        Assert.Contains((uint)Flag.GuideAccessory, NetProxy.gameInfo.Flags);

        // The hero is expected at (12.1, 9.2, 0).
        Assert.Equal(new Vector3(12.1f, 9.2f, 0f), GameData.myself.transform.position);
        Assert.NotNull(GameObject.Find("Npc_Businessman"));
        Assert.True(GameObject.Find("Avatar_2").GetComponent<Npc>().enabled);
    }

    [Fact]
    public void AReturningAccountPastTheFirstLevelResumesItsRun()
    {
        // World level 2 skips the home and loads a level in world 1 at level 2.
        Returning(2);
        Boot("back");
        Loading.Instance.LoginWX();
        Until(() => MapManager.Instance.sceneType == SceneType.Level);

        Assert.Equal(2u, MapManager.Instance.currWorldLevel);
        Assert.Equal(1u, MapManager.Instance.currWorld);
    }

    [Fact]
    public void ALostConnectionReconnectsAndLogsInAgainAndASendMeanwhileShowsDisConnectView()
    {
        Returning(1);
        Boot("back");
        Loading.Instance.LoginWX();
        Until(InHome);
        // The old gameInfo reference is kept, so a login on reconnect shows up as a new object.
        GameInfo before = NetProxy.gameInfo;
        int at = game.Port;
        game.Stop();
        Until(() => !NetProxy.isConnected);

        // Sending while disconnected opens DisConnectView.
        NetSend.SetShortInfo(NetProxy.shortInfo);
        Assert.True(WindowManager.Instance.HasWindow("DisConnectView"));

        // The new server on the same port lets the client reconnect. The same user id and the Home
        // scene show the login was repeated.
        game = Serve(at);
        Until(() => NetProxy.gameInfo != before);
        Assert.False(WindowManager.Instance.HasWindow("DisConnectView"));
        Assert.Equal(before.UserId, NetProxy.gameInfo.UserId);
        Assert.Equal(SceneType.Home, MapManager.Instance.sceneType);
    }

    [Fact]
    public void AFullServerShowsTheLimitTextAfterThePlatformLogin()
    {
        // MaxConnections 0 makes the server refuse the client. The platform panel hides, the login
        // text shows 210238, and no gameInfo arrives.
        Boot("new", 0);
        Loading.Instance.LoginWX();
        Until(() => !Loading.Instance.platform.activeSelf);

        Assert.Equal(LanguageManager.GetText("210238"), Loading.Instance.loginTxt.text);
        Assert.Null(NetProxy.gameInfo);
    }

    [Fact]
    public void NewMailFromTheServerJoinsTheMailListAndLightsTheBadge()
    {
        Returning(1);
        Boot("back");
        Loading.Instance.LoginWX();
        Until(InHome);
        Assert.False(MainUI.Instance.mailTip.activeSelf);

        game.SendMail(NetProxy.userId, "News", "Hello");
        Until(() => NetProxy.mailList.Any(m => m.MailTitle_ == "News"));
        // One step after the mail arrives lights the badge.
        Host.Step();
        Assert.True(MainUI.Instance.mailTip.activeSelf);
    }
}
