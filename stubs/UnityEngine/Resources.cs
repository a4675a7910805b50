// Stand-in for Unity's Resources, asset types and scene manager. Resources.Load<TextAsset> reads files
// under <dataPath>/Resources; art (sprites, clips, textures, materials, prefabs) comes back as blank
// placeholders. Scenes are not built: SceneManager records the scene asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 4;
        public virtual int height { get; set; } = 4;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// True for any non-empty data, without decoding or resizing, while Unity returns false for
        /// data it cannot decode and resizes the texture to the image.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
    }
    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture == null ? "" : texture.name };
        }
    }

    public class AudioClip : Object { public float length { get; set; } = 1f; }
    public class AnimationClip : Object { public float length { get; set; } = 1f; }
    /// <summary>
    /// Always gives a shader, unlike Unity, which gives null for a name it cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        /// <summary>
        /// Values go only to a private table here, so SetColor on "_Color" leaves color unchanged,
        /// unlike Unity.
        /// </summary>
        public void SetColor(string name, Color value) { props[name] = value; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        /// <summary>Host/test entry: supplies the asset (a prefab with components, say) found at a path.</summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            Object found;
            if (registered.TryGetValue(path, out found) && type.IsInstanceOfType(found)) return found;
            if (type == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Root, path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
            }
            // A missing asset still comes back as a placeholder here, where Unity returns null.
            return Placeholder(path, type);
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return registered.Where(p => p.Key.StartsWith(path + "/") && p.Value is T).Select(p => (T)p.Value).ToArray();
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true, progress = 1f }; }

        /// <summary>A blank asset of the asked type, the same one each time for a path.</summary>
        internal static Object Placeholder(string path, Type type)
        {
            if (type == typeof(Object)) type = typeof(GameObject);
            string key = type.Name + ":" + path;
            Object asset;
            if (placeholders.TryGetValue(key, out asset)) return asset;
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject)) asset = GameObject.CreateAsset(name);
            else if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Material)) asset = new Material((Shader)null);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(4, 4);
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) asset = (Object)Activator.CreateInstance(type);
            else return null;
            asset.name = name;
            return placeholders[key] = asset;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Start" };
        /// <summary>Every scene the game asked for, in order.</summary>
        public static readonly List<string> requested = new List<string>();
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The active scene changes at once, even for Additive, unlike Unity, which switches on a
        /// later frame and keeps the active scene for an additive load.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { requested.Add(sceneName); active = new Scene { name = sceneName }; }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new SceneLoad(); }
    }

    /// <summary>A scene load takes 1.5 s of real time: progress climbs to 0.9, as the engine's does, until the scene is in.</summary>
    class SceneLoad : AsyncOperation
    {
        readonly float start = Time.unscaledTime;
        public override bool isDone { get { return Time.unscaledTime - start >= 1.5f; } }
        public override float progress { get { return isDone ? 1f : Mathf.Min(0.9f, Time.unscaledTime - start); } }
    }
}
