/*
 * Gives each test its own temporary data and persistent folders, then checks the window manager,
 * asset lookup by name and the resource update. DataFrames repoints
 * Application.streamingAssetsPath and persistentDataPath in its constructor, restores them and
 * deletes the folder in Dispose, and Write puts a file anywhere under it. The update test serves
 * one zip from a local HttpListener on a free port and checks that a second version check makes no
 * request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>A fresh data folder (Application.streamingAssetsPath) and persistent folder for each test.</summary>
public abstract class DataFrames : Frames
{
    /// <summary>
    /// A new GUID per instance gives each test its own folder.
    /// </summary>
    protected readonly string data = Path.Combine(Path.GetTempPath(), "uitests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Read at field initialisation, before the constructor changes both paths.
    /// </summary>
    private readonly string[] settings = { Application.streamingAssetsPath, Application.persistentDataPath };

    protected DataFrames()
    {
        Application.streamingAssetsPath = data;
        Application.persistentDataPath = Path.Combine(data, "persistent");
    }

    public override void Dispose()
    {
        base.Dispose();
        Application.streamingAssetsPath = settings[0];
        Application.persistentDataPath = settings[1];
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    protected void Write(string file, string text)
    {
        // Parent folders are created first, so nested paths such as prefabs/gui work.
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, file)));
        File.WriteAllText(Path.Combine(data, file), text);
    }
}

public class UiTests : DataFrames
{
    [Fact]
    public void WindowsOpenWithArgumentsHideOnCloseAndCloseAllKeepsTheRoot()
    {
        // The prefab is written into the test's data folder so OpenView can load it by name.
        Write("prefabs/gui/MakeSureView.json", "{ \"components\": [ { \"type\": \"MakeSureView\" } ] }");
        UIManager.Instance.OpenView("UIRoot");
        WindowManager.Instance.OpenWindow("GMView");

        MakeSureView.Open("first", null);
        MakeSureView view = UIManager.Instance.viewDic["MakeSureView"].GetComponent<MakeSureView>();
        Assert.True(WindowManager.Instance.HasWindow("MakeSureView"));
        Assert.Equal("first", view.desc.text);
        Assert.Equal("210121", view.okTxt.text);
        // The last sibling under UIManager is the frontmost window.
        Assert.Equal(UIManager.Instance.transform.childCount - 1, view.transform.GetSiblingIndex());

        // A second open passes its arguments again and comes to the front, without enabling the window again.
        view.okTxt.text = "";
        WindowManager.Instance.OpenWindow("GMView");
        // Opening GMView puts it in front, leaving the view second from the end.
        Assert.Equal(0, view.transform.GetSiblingIndex() - UIManager.Instance.transform.childCount + 2);
        MakeSureView.Open("second", null);
        Assert.Equal("second", view.desc.text);
        Assert.Equal("", view.okTxt.text);
        Assert.Equal(UIManager.Instance.transform.childCount - 1, view.transform.GetSiblingIndex());

        view.Close();
        Assert.False(WindowManager.Instance.HasWindow("MakeSureView"));
        MakeSureView.Open("third", null);
        // After Close, opening again reuses the same view rather than building a new one.
        Assert.Same(view, UIManager.Instance.viewDic["MakeSureView"].GetComponent<MakeSureView>());
        Assert.Equal("210121", view.okTxt.text);

        // In the frame of its first load a window is still loading (as in Unity): closing all leaves it.
        WindowManager.Instance.CloseAllWindow("GMView");
        Assert.True(WindowManager.Instance.HasWindow("MakeSureView"));
        Host.Step();
        WindowManager.Instance.CloseAllWindow("GMView");
        Assert.False(WindowManager.Instance.HasWindow("MakeSureView"));
        Assert.True(WindowManager.Instance.HasWindow("GMView"));
        WindowManager.Instance.CloseAllWindow();
        Assert.False(WindowManager.Instance.HasWindow("GMView"));
        Assert.True(UIManager.Instance.viewDic["UIRoot"].activeSelf);
        // Closing a name that was never opened does not throw, or the test would fail here.
        WindowManager.Instance.CloseWindow("Unknown");
    }

    [Fact]
    public void AssetsAreFoundWithOrWithoutTheirExtension()
    {
        Write("config/Item.bytes", "table");
        Write("prefabs/gui/DoorTip.json", "{ \"name\": \"DoorTip\", \"components\": [ { \"type\": \"ItemSelect\" } ] }");
        AssetBundle first = null;
        ResourceManager.Instance.LoadConfig(ab => first = ab);
        ResourceManager.Instance.LoadConfig(ab =>
        {
            // A second LoadConfig hands back the same bundle.
            Assert.Same(first, ab);
            Assert.Equal("table", System.Text.Encoding.UTF8.GetString(ab.LoadAsset<TextAsset>("Item.bytes").bytes));
            Assert.Equal("table", System.Text.Encoding.UTF8.GetString(ab.LoadAsset<TextAsset>("Item").bytes));
        });
        GameObject tip = null;
        ResourceManager.Instance.LoadGUI("DoorTip", go => tip = go);
        Assert.NotNull(tip.GetComponent<ItemSelect>());
        Sprite icon = null;
        ResourceManager.Instance.LoadItemIcon("Icon_Element_1.png", s => icon = s);
        Assert.Equal("Icon_Element_1", icon.name);

        // Effects come with their labels; an empty name is skipped, then the end is called.
        List<string> labels = new List<string>();
        // The list holds label and name pairs, so Hit loads under the label HitEffect.
        ResourceManager.Instance.LoadEffect((label, go) => labels.Add(label + ":" + go.name), () => labels.Add("done"), new List<string> { "HitEffect", "Hit", "MissEffect", "" });
        Assert.Equal(new[] { "HitEffect:Hit", "done" }, labels);
        // A null callback is accepted.
        ResourceManager.Instance.LoadMagic("Fire", null);
    }

    [Fact]
    public void ANewerResourceVersionIsDownloadedAndUnpackedOnce()
    {
        MemoryStream zip = new MemoryStream();
        using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
        {
            using (StreamWriter w = new StreamWriter(archive.CreateEntry("config/Item.bytes").Open())) w.Write("new");
        }
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        // Binding to port 0 makes the system pick a free port, which is released so HttpListener
        // can take it.
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        int requests = 0;
        // Answers one request only, counting it, with the zip's bytes.
        Task.Run(async () =>
        {
            HttpListenerContext context = await http.GetContextAsync();
            requests++;
            context.Response.OutputStream.Write(zip.ToArray());
            context.Response.Close();
        });

        VersionManager.Resource_Version = "3";
        VersionManager.ServerResUrl = "http://127.0.0.1:" + port + "/res.zip";
        bool done = false;
        VersionManager.Instance.CheckVersion(() => done = true);
        // Up to 600 frames with a 5 ms pause each, for the download and unpacking.
        for (int i = 0; i < 600 && !done; i++)
        {
            Host.Step();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done);
        Assert.Equal("new", File.ReadAllText(Path.Combine(data, "config/Item.bytes")));
        Assert.Equal(3, PlayerPrefs.GetInt("ResourceVersion"));

        done = false;
        VersionManager.Instance.CheckVersion(() => done = true);
        // With version 3 already stored, the second check completes inside the call and makes no
        // new request.
        Assert.True(done);
        Assert.Equal(1, requests);
        http.Stop();
    }
}
