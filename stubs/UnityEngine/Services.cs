// Stand-in for Unity's engine services: Time, Input, Screen, Application, PlayerPrefs, Resources,
// Debug, SceneManager, RenderSettings, QualitySettings, GUI and GL. Device settings (platform,
// language, data folder, screen size) are set by the host and the tests; PlayerPrefs live in a file
// under persistentDataPath, written as they change; Resources reads Resources/ beside the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeAsDouble { get { return Engine.frame * (double)Engine.FrameTime; } }
        public static float time { get { return (float)timeAsDouble; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
        /// <summary>
        /// Equal to the frame step here and read-only. In Unity, fixedDeltaTime is its own setting,
        /// 0.02 by default, and scripts can assign it.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
    }

    public enum KeyCode { Escape, Space, I, J, K }

    public static class Input
    {
        internal static int touches;
        internal static bool mouseDown;
        internal static KeyCode? keyDown;
        internal static void Clear() { touches = 0; mouseDown = false; keyDown = null; }
        public static int touchCount { get { return touches; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }
    public enum SystemLanguage { Arabic, English }

    public static class Application
    {
        /// <summary>
        /// Writable here so hosts and tests can choose the device. Unity's platform and
        /// systemLanguage are read-only.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            // In Unity this property is read-only. Here, setting it drops the cached prefs, so the
            // next read loads the file in the new folder.
            set { dataPath = value; PlayerPrefs.Unload(); }
        }
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            Engine.QuitRequested = true;
        }
        /// <summary>
        /// Only logs the address. Unity's OpenURL opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Unload() { values = null; }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        /// <summary>
        /// Every change is written to the file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) File.WriteAllText(FilePath, JsonSerializer.Serialize(values)); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Clear() { cache.Clear(); }

        static string FileFor(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string file = FileFor(path);
            return file == null ? null : LoadFile(file, type);
        }

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => LoadFile(f, typeof(Object))).ToArray();
        }

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool sprite = ext == ".png" && type == typeof(Sprite);
            string key = file + (sprite ? "#sprite" : "");
            if (cache.TryGetValue(key, out Object cached)) return type.IsInstanceOfType(cached) ? cached : null;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (ext)
            {
                case ".prefab":
                    Engine.creatingAsset = true;
                    asset = new GameObject(name);
                    Engine.creatingAsset = false;
                    break;
                case ".mat": asset = new Material(); break;
                case ".wav": case ".mp3": case ".ogg": asset = new AudioClip(); break;
                case ".json": case ".txt": asset = new TextAsset { text = File.ReadAllText(file) }; break;
                case ".png": case ".jpg":
                    var tex = new Texture2D(0, 0);
                    tex.LoadImage(File.ReadAllBytes(file));
                    asset = sprite ? (Object)Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
                    break;
                default: return null;
            }
            asset.name = name;
            cache[key] = asset;
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Frees nothing and keeps the cache, unlike Unity, which unloads assets nothing refers to
        /// any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public static class Debug
    {
        /// <summary>Stand-in only: where the log goes (standard output unless a host or test sets it).</summary>
        public static TextWriter Output = Console.Out;
        public static void Log(object message) { Output.WriteLine(message); }
        public static void LogWarning(object message) { Output.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Output.WriteLine("Error: " + message); }
        public static void LogException(Exception e)
        {
            Engine.Errors.Add(e);
            Output.WriteLine("Exception: " + e);
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static float fogDensity;
        public static Color ambientSkyColor;
        public static Color ambientEquatorColor;
        public static Color ambientGroundColor;
    }

    public enum AnisotropicFiltering { Disable, Enable }
    public enum ShadowQuality { Disable }

    public static class QualitySettings
    {
        public static int vSyncCount;
        public static int antiAliasing;
        public static AnisotropicFiltering anisotropicFiltering;
        public static ShadowQuality shadows;
    }

    // OnGUI and OnPostRender are never sent (rendering is the engine's): these only let them compile.
    public class GUIStyle { public int fontSize; }
    public class GUISkin { public GUIStyle label = new GUIStyle(); }
    public static class GUI
    {
        public static Color color;
        public static GUISkin skin = new GUISkin();
        public static void Label(Rect position, string text) { }
    }
    public static class GL
    {
        public const int LINES = 1;
        public static void LoadOrtho() { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex(Vector3 v) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame; names match without regard to case.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
