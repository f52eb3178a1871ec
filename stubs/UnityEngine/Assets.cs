// Stand-in for Unity's assets and rendering state: Resources reads the project's Resources folder
// (json/txt as TextAsset, png as Texture2D sized from its header); textures, materials, shaders,
// fonts, sound and movies only keep what is set on them. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> added = new Dictionary<string, Object>();

        /// <summary>From the setting UNITY_RESOURCES_PATH, else the Resources folder beside the program.</summary>
        public static string rootPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH")
                    ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            }
        }

        /// <summary>Host side: registers an asset built by the host, such as a prefab.</summary>
        public static void Add(string path, Object asset)
        {
            added[path] = asset;
            if (asset is GameObject go)
            {
                go.asset = true;
                EngineLoop.Refresh(go);
            }
        }

        internal static void Clear()
        {
            added.Clear();
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            Object asset;
            if (added.TryGetValue(path, out asset) || loaded.TryGetValue(path, out asset))
                return asset;
            var file = Path.Combine(rootPath, path);
            var name = Path.GetFileName(path);
            // Only .json, .txt and .png files are looked for, so an audio clip or other asset
            // gives null here; Unity loads any imported asset type.
            if (File.Exists(file + ".json") || File.Exists(file + ".txt"))
                asset = new TextAsset(File.ReadAllText(File.Exists(file + ".json") ? file + ".json" : file + ".txt")) { name = name };
            else if (File.Exists(file + ".png"))
                asset = Texture2D.FromPng(File.ReadAllBytes(file + ".png"), name);
            else
                return null;
            loaded[path] = asset;
            return asset;
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            if (type != typeof(Font))
                return null;
            var texture = new Texture2D(256, 256) { name = "Font Texture" };
            return new Font { name = Path.GetFileNameWithoutExtension(path), material = new Material(Shader.Find("UI/Default Font")) { mainTexture = texture } };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing here; Unity unloads assets nothing references.
            return new AsyncOperation();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public enum FilterMode
    {
        Point,
        Bilinear
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Width and height are read from the PNG's IHDR chunk.</summary>
        internal static Texture2D FromPng(byte[] png, string name)
        {
            Func<int, int> readInt = offset => (png[offset] << 24) | (png[offset + 1] << 16) | (png[offset + 2] << 8) | png[offset + 3];
            return new Texture2D(readInt(16), readInt(20)) { name = name };
        }
    }

    public class MovieTexture : Texture
    {
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class WWW
    {
        public MovieTexture movie { get; private set; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if ((object)texture == null)
                throw new ArgumentNullException("texture");
            // The pivot is dropped here; Unity keeps it as Sprite.pivot.
            return new Sprite { texture = texture, rect = rect, name = "" };
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader shader;
            // Any name gives a shader here, made on first request; Unity returns null when no
            // shader has that name.
            if (!shaders.TryGetValue(name, out shader))
                shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    /// <summary>A bag of the properties set on it.</summary>
    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return Get("_MainTex_ST_offset", Vector2.zero); }
        }

        public Vector2 mainTextureScale
        {
            get { return Get("_MainTex_ST_scale", Vector2.one); }
        }

        public Color color
        {
            get { return Get("_Color", Color.white); }
            set { SetColor("_Color", value); }
        }

        private T Get<T>(string key, T fallback)
        {
            object value;
            return properties.TryGetValue(key, out value) ? (T)value : fallback;
        }

        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public int GetInt(string name) { return Get(name, 0); }
        public void SetInt(string name, int value) { properties[name] = value; }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { properties[name + "_ST_offset"] = value; }
        public void SetTextureScale(string name, Vector2 value) { properties[name + "_ST_scale"] = value; }

        internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy.properties = new Dictionary<string, object>(properties);
            return copy;
        }
    }

    public class Font : Object
    {
        public Material material { get; set; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Keeps its state; no sound is played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        /// <summary>
        /// Here isPlaying turns true even with no clip and stays true until Stop; Unity's stays
        /// false without a clip and turns false when a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Never set, so null here; Unity's returns copies of the renderer's materials.
        /// </summary>
        public Material[] materials { get; }
    }

    public sealed class CanvasRenderer : Component
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter
    }

    public enum HorizontalWrapMode
    {
        Wrap,
        Overflow
    }

    /// <summary>With no camera, screen points and world points are the same.</summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return new Vector2(worldPoint.x, worldPoint.y);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Unlike Unity, which casts through cam onto the rect's plane, this ignores cam and
            // rotation and always returns true; e.g. screen (300, 200), rect at (100, 100, 0),
            // lossyScale (2, 2, 1) gives (100, 50).
            localPoint = Vector3.Divide((Vector3)screenPoint - rect.position, rect.lossyScale);
            return true;
        }
    }
}
