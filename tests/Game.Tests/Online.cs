extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game booted from data/prefabs/Boot.json against the server stand-in in this process: a temp folder for the
/// accounts and the persistent data, the settings the boot reads put back afterwards, the login state cleared.
/// </summary>
public abstract class Online : Frames
{
    protected readonly string repo = AppContext.BaseDirectory;
    protected readonly string folder;
    protected readonly server::Http http = new server::Http();
    protected server::GameServer game;
    protected readonly List<string> toasts = new List<string>();
    private readonly string[] settings = { Application.streamingAssetsPath, Application.persistentDataPath, Define.VersionUrl, Define.ServerHost, Msdk.WGPlatform.OpenId };
    private readonly ushort port = Define.ServerPort;

    protected Online(string name)
    {
        while (!File.Exists(Path.Combine(repo, "Game.sln"))) repo = Path.GetDirectoryName(repo);
        folder = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        NetProxy.isConnected = false;
        NetProxy.isServerLimit = false;
        NetProxy.gameInfo = null;
        GameData.myself = null;
    }

    public override void Dispose()
    {
        EventSystem.RemoveEvent(EventType.ShowMsg, Toast);
        game?.Stop();
        http.Stop();
        base.Dispose();
        Application.streamingAssetsPath = settings[0];
        Application.persistentDataPath = settings[1];
        Define.VersionUrl = settings[2];
        Define.ServerHost = settings[3];
        Msdk.WGPlatform.OpenId = settings[4];
        Define.ServerPort = port;
        Directory.Delete(folder, true);
    }

    protected void Toast(EventData e)
    {
        toasts.Add(e.data as string);
    }

    /// <summary>Starts the server on the checkout's tables and the folder's accounts.</summary>
    protected server::GameServer Serve(server::GameServer started, int at = 0)
    {
        started.TablesFolder = Path.Combine(repo, "data", "tables");
        started.Start(at, Path.Combine(folder, "accounts.json"));
        return started;
    }

    /// <summary>The HTTP side on site (the checkout's data/server by default), the game pointed at it and at the server, and the boot scene (data/prefabs/Boot.json) from data.</summary>
    protected void Launch(string data = null, string site = null)
    {
        data ??= Path.Combine(repo, "data");
        http.Start(0, site ?? Path.Combine(repo, "data", "server"));
        Application.streamingAssetsPath = data;
        Application.persistentDataPath = Path.Combine(folder, "persistent");
        Define.VersionUrl = "http://127.0.0.1:" + http.Port + "/version.txt";
        Define.ServerHost = "127.0.0.1";
        if (game != null) Define.ServerPort = (ushort)game.Port;
        UnityEngine.Object.Instantiate(AssetBundle.LoadFromFile(Path.Combine(data, "prefabs")).LoadAsset<GameObject>("Boot"));
    }

    /// <summary>Toasts recorded, the boot scene up, the WeChat login tapped, and frames until the login reply.</summary>
    protected void LogInWX(int frames)
    {
        EventSystem.AddEvent(EventType.ShowMsg, Toast);
        Launch();
        Until(() => Loading.Instance.platform.activeSelf, frames);
        NetProxy.userId = 0;
        Loading.Instance.LoginWX();
        Until(() => NetProxy.userId != 0, frames);
    }

    /// <summary>Frames, with time for the replies to arrive, until done, or fails.</summary>
    protected static void Until(Func<bool> done, int frames = 600, int pause = 5)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            Host.Step();
            System.Threading.Thread.Sleep(pause);
        }
        Assert.True(done());
    }
}
