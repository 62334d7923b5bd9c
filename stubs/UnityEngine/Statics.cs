// Stand-in for the Unity engine: its static services (time, screen, input, log, scene loading,
// PlayerPrefs, Resources, 2D ray casts, immediate-mode GUI) and the Android bridge classes, which
// only log what would cross to the Android side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static KeyCode keyDown;
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        public static void Quit() { EngineHost.quit = true; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D { collider = EngineHost.ColliderAt(origin) }; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    // Ints, floats and strings in memory; Save writes them to the file the host names.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        internal static void Read()
        {
            values.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (string[] f in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                values[f[0]] = f[1] == "i" ? int.Parse(f[2], CultureInfo.InvariantCulture)
                    : f[1] == "f" ? (object)float.Parse(f[2], CultureInfo.InvariantCulture) : f[2];
        }
    }

    public class GUIStyle
    {
        public int fontSize;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    // Records what is drawn for the host to print; a button is pressed when the host's GUI click
    // (screen coordinates from the top left) lies in its rect.
    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style = null) { EngineHost.Drawn("label", position, text); }

        public static bool Button(Rect position, string text)
        {
            EngineHost.Drawn("button", position, text);
            return EngineHost.guiClick.HasValue && position.Contains(EngineHost.guiClick.Value);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public void Dispose() { }
    }

    // This host has no Android side: a static call is written as class.method(args).
    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log(className + "." + methodName + "(" + string.Join(", ", (args ?? new object[1]).Select(a => a ?? "null")) + ")");
        }

        public T GetStatic<T>(string fieldName) { return default(T); }
    }
}

namespace UnityEngine.SceneManagement
{
    // Holds the scenes the host registered; a load takes effect at the end of the frame.
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
    }
}
