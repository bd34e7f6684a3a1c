using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The versions from the version reply (StartUp), and the resource update: a resource version newer than the
/// one stored on the device brings the resource zip down from ServerResUrl and unpacks it into the data folder.
/// </summary>
public class VersionManager : Singleton<VersionManager>
{
    public static uint Latest_Version;
    public static string LatestUrl;
    public static string Resource_Version;
    public static string ServerResUrl;

    private const string ResVersionKey = "ResourceVersion";

    /// <summary>
    /// Calls done at once when the resources are up to date, else after the update. A failed download
    /// keeps the resources at hand and the stored version, so the next start tries again.
    /// </summary>
    public void CheckVersion(Action done)
    {
        if (uint.Parse(Resource_Version) > (uint)PlayerPrefs.GetInt(ResVersionKey))
        {
            StartCoroutine(DownLoad(done));
        }
        else
        {
            done();
        }
    }

    private IEnumerator DownLoad(Action done)
    {
        WWW www = new WWW(ServerResUrl);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error + " " + www.url);
        }
        else
        {
            ZipFile.UnZip(Application.streamingAssetsPath, www.bytes);
            PlayerPrefs.SetInt(ResVersionKey, int.Parse(Resource_Version));
        }
        done();
    }
}
