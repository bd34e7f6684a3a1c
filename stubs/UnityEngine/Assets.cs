// Stand-in for the Unity engine's assets (UnityEngine.AssetBundle, TextAsset, ScriptableObject, Sprite, Texture,
// Texture2D, Material, AudioClip): a bundle is a folder of data/; art and sound are blank holders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly string folder;
        private readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        private AssetBundle(string folder)
        {
            this.folder = folder;
            name = Path.GetFileName(folder);
        }

        /// <summary>A bundle over a folder; a relative path not found as given is taken inside Application.streamingAssetsPath.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.IsPathRooted(path) || Directory.Exists(path) ? path : Path.Combine(Application.streamingAssetsPath, path);
            return new AssetBundle(full);
        }

        /// <summary>The file of that name, or of that name with another extension, anywhere in the folder.</summary>
        internal static string FindFile(string folder, string assetName)
        {
            string exact = Path.Combine(folder, assetName);
            if (File.Exists(exact)) return exact;
            if (!Directory.Exists(folder)) return null;
            string stem = Path.GetFileNameWithoutExtension(assetName);
            foreach (string file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
            {
                if (Path.GetFileNameWithoutExtension(file) == stem || Path.GetFileName(file) == assetName) return file;
            }
            return null;
        }

        public bool Contains(string assetName)
        {
            return FindFile(folder, assetName) != null;
        }

        /// <summary>Text from the file's bytes, a ScriptableObject or prefab from its JSON; no file gives a blank of the type.</summary>
        public T LoadAsset<T>(string assetName) where T : Object
        {
            if (loaded.TryGetValue((assetName, typeof(T)), out Object known)) return (T)known;
            string file = FindFile(folder, assetName);
            Object asset;
            if (file == null) asset = Prefabs.Placeholder(typeof(T), Path.GetFileNameWithoutExtension(assetName));
            else if (typeof(T) == typeof(TextAsset)) asset = new TextAsset { name = Path.GetFileNameWithoutExtension(file), bytes = File.ReadAllBytes(file) };
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T))) asset = Prefabs.LoadScriptable(typeof(T), file);
            else if (typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T))) asset = Prefabs.Load(file).As(typeof(T));
            else asset = Prefabs.Placeholder(typeof(T), Path.GetFileNameWithoutExtension(assetName));
            loaded[(assetName, typeof(T))] = asset;
            return (T)asset;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; } = new byte[0];
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
        /// <summary>A blank sprite is one unit square, centred.</summary>
        public Bounds bounds { get; internal set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors)
        {
            pixels = (Color32[])colors.Clone();
        }

        public void Apply()
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetTexture(string propertyName, Texture texture)
        {
            properties[propertyName] = texture;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            properties[propertyName + "_ST.offset"] = offset;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            properties[propertyName + "_ST.scale"] = scale;
        }
    }

    public class AudioClip : Object
    {
    }
}
