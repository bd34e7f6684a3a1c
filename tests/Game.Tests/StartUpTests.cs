/*
 * Starts the game from its boot prefab against the server's HTTP side and checks which way the
 * version check sends it. Boot builds a test folder with the repository's config tables and
 * Boot.json, a version.txt with a forced flag and the given versions, and a res.zip holding
 * news.txt. It then launches and steps frames until the login buttons or the forced update view
 * appear. The tests then check which view showed and whether tables or resources were loaded.
 */
extern alias server;
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

/// <summary>The start-up job, from the boot scene as the start creates it, against the server stand-in's HTTP side.</summary>
public class StartUpTests : Online
{
    public StartUpTests() : base("startup")
    {
    }

    private void Boot(string version, string resVersion = "0")
    {
        string data = Path.Combine(folder, "data");
        Directory.CreateDirectory(Path.Combine(data, "prefabs"));
        Directory.CreateDirectory(Path.Combine(folder, "server"));
        Directory.CreateDirectory(Path.Combine(data, "config"));
        foreach (string file in Directory.GetFiles(Path.Combine(repo, "data", "config"))) File.Copy(file, Path.Combine(data, "config", Path.GetFileName(file)));
        File.Copy(Path.Combine(repo, "data", "prefabs", "Boot.json"), Path.Combine(data, "prefabs", "Boot.json"));
        // is_force is always 1 here, so a newer android version forces the update view.
        File.WriteAllText(Path.Combine(folder, "server", "version.txt"), "{\"is_force\": \"1\", \"android_version\": \"" + version + "\", \"apk_url\": \"http://{host}/update.apk\", \"android_res_version\": \"" + resVersion + "\", \"android_res_url\": \"http://{host}/res.zip\"}");
        using (ZipArchive zip = new ZipArchive(File.Create(Path.Combine(folder, "server", "res.zip")), ZipArchiveMode.Create))
        {
            using (StreamWriter w = new StreamWriter(zip.CreateEntry("news.txt").Open())) w.Write("fresh");
        }
        Launch(data, Path.Combine(folder, "server"));
        // Up to 300 frames with a 5 ms pause each; the loop stops at whichever view shows first,
        // and the asserts decide which one it had to be.
        for (int i = 0; i < 300 && !Loading.Instance.platform.activeSelf && !Loading.Instance.forceUpdateView.activeSelf; i++)
        {
            Host.Step();
            System.Threading.Thread.Sleep(5);
        }
    }

    [Fact]
    public void NoUpdateLoadsTheTablesAndShowsTheLoginButtons()
    {
        Boot("14");
        Assert.True(Loading.Instance.platform.activeSelf);
        Assert.False(Loading.Instance.forceUpdateView.activeSelf);
        Assert.True(ItemCFG.items.ContainsKey("1"));
        Assert.Equal(35, CfgFiles.files.Count);
    }

    [Fact]
    public void AForcedNewerVersionShowsTheUpdateViewAndLoadsNothing()
    {
        Boot("15");
        Assert.True(Loading.Instance.forceUpdateView.activeSelf);
        Assert.False(Loading.Instance.platform.activeSelf);
        // With the forced update shown, no table was read.
        Assert.Empty(ItemCFG.items);
    }

    [Fact]
    public void ANewerResourceVersionIsUnpackedAndStoredBeforeTheTablesLoad()
    {
        Boot("14", "3");
        // The zip's news.txt lands in the data folder, and the resource version 3 is kept in
        // PlayerPrefs.
        Assert.Equal("fresh", File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "news.txt")));
        Assert.Equal(3, PlayerPrefs.GetInt("ResourceVersion"));
        Assert.True(Loading.Instance.platform.activeSelf);
    }
}
