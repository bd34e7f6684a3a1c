using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the game's assets from the bundles in the data folder (Application.streamingAssetsPath), one folder
/// per kind: config (tables and map assets), prefabs/gui, prefabs/effect, prefabs/magic, prefabs/avatar,
/// prefabs/item, prefabs/mapitem, prefabs/mapscene, sprites/itemicon, sprites/mainicon, sprites/mainicon2,
/// sprites/commonicon, sprites/headicon, sprites/newspapericon and sounds. A name is found with or without
/// its extension. Each bundle is opened once and kept; the callback runs at once, and may be null (preload).
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    private AssetBundle Bundle(string folder)
    {
        AssetBundle bundle;
        if (!bundles.TryGetValue(folder, out bundle))
        {
            bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, folder));
            bundles[folder] = bundle;
        }
        return bundle;
    }

    private void Load<T>(string folder, string name, Action<T> callBack) where T : UnityEngine.Object
    {
        T asset = Bundle(folder).LoadAsset<T>(name);
        if (callBack != null)
        {
            callBack(asset);
        }
    }

    public void LoadConfig(Action<AssetBundle> callBack)
    {
        callBack(Bundle("config"));
    }

    public void LoadMapScene(string name, Action<GameObject> callBack)
    {
        Load("prefabs/mapscene", name, callBack);
    }

    public void LoadGUI(string name, Action<GameObject> callBack)
    {
        Load("prefabs/gui", name, callBack);
    }

    public void LoadEffect(string name, Action<GameObject> callBack)
    {
        Load("prefabs/effect", name, callBack);
    }

    /// <summary>
    /// labelResPairs alternates a label and an effect name; each effect is handed over with its label, an
    /// empty name is skipped, then done runs.
    /// </summary>
    public void LoadEffect(Action<string, GameObject> each, Action done, List<string> labelResPairs)
    {
        for (int i = 0; i + 1 < labelResPairs.Count; i += 2)
        {
            if (string.IsNullOrEmpty(labelResPairs[i + 1])) continue;
            string label = labelResPairs[i];
            LoadEffect(labelResPairs[i + 1], effect =>
            {
                if (each != null)
                {
                    each(label, effect);
                }
            });
        }
        if (done != null)
        {
            done();
        }
    }

    public void LoadMagic(string name, Action<GameObject> callBack)
    {
        Load("prefabs/magic", name, callBack);
    }

    public void LoadAvatar(string name, Action<GameObject> callBack)
    {
        Load("prefabs/avatar", name, callBack);
    }

    public void LoadAvatarImage(string name, Action<GameObject> callBack)
    {
        Load("prefabs/avatar", name, callBack);
    }

    public void LoadItem(string name, Action<GameObject> callBack)
    {
        Load("prefabs/item", name, callBack);
    }

    public void LoadMapItem(string name, Action<GameObject> callBack)
    {
        Load("prefabs/mapitem", name, callBack);
    }

    public void LoadItemIcon(string name, Action<Sprite> callBack)
    {
        Load("sprites/itemicon", name, callBack);
    }

    public void LoadMainIcon(string name, Action<Sprite> callBack)
    {
        Load("sprites/mainicon", name, callBack);
    }

    public void LoadMainIcon2(string name, Action<Sprite> callBack)
    {
        Load("sprites/mainicon2", name, callBack);
    }

    public void LoadCommonIcon(string name, Action<Sprite> callBack)
    {
        Load("sprites/commonicon", name, callBack);
    }

    public void LoadHeadIcon(string name, Action<Sprite> callBack)
    {
        Load("sprites/headicon", name, callBack);
    }

    public void LoadNewspaperIcon(string name, Action<Sprite> callBack)
    {
        Load("sprites/newspapericon", name, callBack);
    }

    public void LoadSound(string name, Action<AudioClip> callBack)
    {
        Load("sounds", name, callBack);
    }
}
