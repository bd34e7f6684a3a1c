extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The home windows' jobs, logged in from the boot scene against the server stand-in in the same process,
/// with the checkout's data folder; each window is opened as MainUI opens it and tapped through its handlers.
/// </summary>
public class HomeTests : Frames
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "home-" + Guid.NewGuid().ToString("N"));
    private readonly string[] settings = { Application.streamingAssetsPath, Application.persistentDataPath, Define.VersionUrl, Define.ServerHost };
    private readonly ushort port = Define.ServerPort;
    private readonly server::Http http = new server::Http();
    private readonly server::GameServer game = new server::GameServer { HeartbeatSeconds = 0 };
    private readonly List<string> toasts = new List<string>();

    private void Toast(EventData e)
    {
        toasts.Add(e.data as string);
    }

    /// <summary>Boots, taps the WeChat login, waits for the login reply, then steps the home's start.</summary>
    private void LogIn(uint diamonds = 0)
    {
        string repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "Game.sln"))) repo = Path.GetDirectoryName(repo);
        string data = Path.Combine(repo, "data");
        game.TablesFolder = Path.Combine(data, "tables");
        game.StartDiamonds = diamonds;
        game.Start(0, Path.Combine(folder, "accounts.json"));
        http.Start(0, Path.Combine(data, "server"));
        Application.streamingAssetsPath = data;
        Application.persistentDataPath = Path.Combine(folder, "persistent");
        Define.VersionUrl = "http://127.0.0.1:" + http.Port + "/version.txt";
        Define.ServerHost = "127.0.0.1";
        Define.ServerPort = (ushort)game.Port;
        Msdk.WGPlatform.NoticeFile = Path.Combine(data, "notices.json");
        EventSystem.AddEvent(EventType.ShowMsg, Toast);
        UnityEngine.Object.Instantiate(AssetBundle.LoadFromFile(Path.Combine(data, "prefabs")).LoadAsset<GameObject>("Boot"));
        Until(() => Loading.Instance.platform.activeSelf);
        NetProxy.userId = 0;
        Loading.Instance.LoginWX();
        Until(() => NetProxy.userId != 0);
        Frames(30);
    }

    /// <summary>Frames with time for the replies to arrive.</summary>
    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Step();
            System.Threading.Thread.Sleep(5);
        }
    }

    private static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 400 && !condition(); i++)
        {
            Host.Step();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(condition());
    }

    private static T Open<T>(string key, params object[] args) where T : Component
    {
        WindowManager.Instance.OpenWindow(key, args);
        return UIManager.Instance.viewDic[key].GetComponent<T>();
    }

    public override void Dispose()
    {
        EventSystem.RemoveEvent(EventType.ShowMsg, Toast);
        game.Stop();
        http.Stop();
        base.Dispose();
        Application.streamingAssetsPath = settings[0];
        Application.persistentDataPath = settings[1];
        Define.VersionUrl = settings[2];
        Define.ServerHost = settings[3];
        Define.ServerPort = port;
        Directory.Delete(folder, true);
    }

    [Fact]
    public void MailIsListedUnreadFirstAndItsGiftGrantedOnTheFirstReadOnly()
    {
        LogIn();
        game.SendMail(NetProxy.userId, "Second", "Read me.");
        Until(() => NetProxy.mailList.Count == 2);
        MailView view = Open<MailView>("MailView");
        Assert.Equal(new[] { "Second", "Welcome" }, view.mailItemList.ConvertAll(m => m.mailName.text));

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
        Frames(30);
        Assert.Equal(100u, DataManager.Diamond);
    }
}
