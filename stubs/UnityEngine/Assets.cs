// Stands in for Unity's assets and asset loading: blank art (Sprite, Texture2D, AudioClip, Font), Resources
// (prefabs the host registers, blank placeholders for every other path) and PlayerPrefs kept in a save file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Leaves the texture unchanged, whereas Unity copies pixels from the active render target
        /// into it.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : string.Empty };
        }
    }

    public class AudioClip : Object { }
    public class Font : Object { }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Always empty, whereas Unity returns every asset of type T in the bundle.
        /// </summary>
        public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static Dictionary<string, Object> blanks = new Dictionary<string, Object>();
        static Dictionary<string, Type> folders = new Dictionary<string, Type>();

        /// <summary>Registers an asset; a GameObject becomes a prefab, outside the scene.</summary>
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject go && go.transform.parent == null)
            {
                go.isAsset = true;
                Player.roots.Remove(go);
            }
        }

        /// <summary>Untyped loads of unregistered paths under folder give a blank asset of type.</summary>
        public static void RegisterFolder(string folder, Type type) { folders[folder.TrimEnd('/') + "/"] = type; }

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out var asset)) return asset;
            foreach (var folder in folders)
                if (path.StartsWith(folder.Key)) return Blank(path, folder.Value);
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var asset)) return asset as T;
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip) || typeof(T) == typeof(Texture2D) || typeof(T) == typeof(Font))
                return (T)Blank(path, typeof(T));
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var prefix = path.TrimEnd('/') + "/";
            return assets.Where(a => a.Key.StartsWith(prefix) && a.Value is T).Select(a => (T)a.Value).ToArray();
        }

        static Object Blank(string path, Type type)
        {
            var key = type.Name + ":" + path;
            if (!blanks.TryGetValue(key, out var blank))
            {
                blank = type == typeof(Texture2D) ? new Texture2D(8, 8) : (Object)Activator.CreateInstance(type);
                blank.name = path.Substring(path.LastIndexOf('/') + 1);
                blanks[key] = blank;
            }
            return blank;
        }
    }

    public static class PlayerPrefs
    {
        static string filePath;
        static Dictionary<string, string> values;

        /// <summary>The save file; read at the first access, written by Save.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = filePath != null && File.Exists(filePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            if (filePath == null || values == null) return;
            // Only this call writes the file, whereas Unity also saves PlayerPrefs when the
            // application quits.
            File.WriteAllText(filePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
