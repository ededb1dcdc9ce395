// Stand-in for the engine's asset loading: an AssetBundle is a folder of files; Resources reads
// src/StreamingAssets/Resources (copied beside the program). Text files give TextAssets, PNGs give
// Sprites/Texture2Ds (decoded with StbImageSharp); art with no file is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string t) { text = t; }
        internal TextAsset(byte[] b) { text = System.Text.Encoding.UTF8.GetString(b); }
        public override string ToString() { return text; }
    }

    public class AsyncOperation { }

    internal static class AssetLoader
    {
        internal static Texture2D Decode(byte[] data, string name)
        {
            try
            {
                ImageResult img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                Color32[] px = new Color32[img.Width * img.Height];
                // The engine stores rows bottom-up.
                for (int y = 0; y < img.Height; y++)
                    for (int x = 0; x < img.Width; x++)
                    {
                        int s = ((img.Height - 1 - y) * img.Width + x) * 4;
                        px[y * img.Width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                    }
                Texture2D t = new Texture2D(img.Width, img.Height, px);
                t.name = name;
                return t;
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static Object Load(string dir, string name, Type type)
        {
            string folder = Path.GetDirectoryName(Path.Combine(dir, name));
            string file = Path.GetFileName(name);
            string found = null;
            if (Directory.Exists(folder))
                foreach (string f in Directory.GetFiles(folder))
                    if (Path.GetFileNameWithoutExtension(f).Equals(file, StringComparison.OrdinalIgnoreCase)) { found = f; break; }
            bool art = type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture);
            if (found != null && found.EndsWith(".png", StringComparison.OrdinalIgnoreCase) && (art || type == typeof(Object)))
            {
                Texture2D t = Decode(File.ReadAllBytes(found), file);
                if (t == null) return null;
                if (type == typeof(Texture2D) || type == typeof(Texture)) return t;
                return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100f);
            }
            if (found != null && (type == typeof(TextAsset) || type == typeof(Object)))
            {
                TextAsset a = new TextAsset(File.ReadAllBytes(found));
                a.name = file;
                return a;
            }
            // A missing Sprite or Texture gives a 1x1 blank here, where Unity's Resources.Load and
            // LoadAsset return null. Other missing types still give null.
            if (!art) return null;
            Texture2D blank = new Texture2D(1, 1);
            blank.name = file;
            if (type != typeof(Sprite)) return blank;
            Sprite s = Sprite.Create(blank, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100f);
            s.name = file;
            return s;
        }
    }

    public class AssetBundle : Object
    {
        string folder;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            AssetBundle b = new AssetBundle();
            b.folder = path;
            b.name = Path.GetFileName(path);
            return b;
        }
        /// <summary>
        /// Empty: no bundle is ever released, unlike Unity, which unloads every loaded AssetBundle.
        /// </summary>
        public static void UnloadAllAssetBundles(bool unloadAll) { }
        public Object LoadAsset(string name) { return AssetLoader.Load(folder, name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return AssetLoader.Load(folder, name, typeof(T)) as T; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static string Root { get { return Path.Combine(Application.streamingAssetsPath, "Resources"); } }

        /// <summary>Host feed: a prefab that the engine would have kept under Resources at this path.</summary>
        public static void Register(string path, Object o) { registered[path] = o; }

        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            Object o;
            if (registered.TryGetValue(path, out o)) return o as T;
            return AssetLoader.Load(Root, path, typeof(T)) as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        /// <summary>
        /// Fixed values: every scene reads as main at build index 0, whatever was loaded.
        /// </summary>
        public string name { get { return "main"; } }
        public int buildIndex { get { return 0; } }
        public bool isLoaded { get { return !Engine.Unloading; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(); }
        /// <summary>
        /// The scene name and index are ignored, where Unity would load the named scene.
        /// </summary>
        public static void LoadScene(string name) { Engine.LoadScene(); }
        public static void LoadScene(int index, LoadSceneMode mode) { Engine.LoadScene(); }
    }
}
