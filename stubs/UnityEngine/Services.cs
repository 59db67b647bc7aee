// Stand-in for UnityEngine's static services: Debug, Application, PlayerPrefs (saved to a file in
// persistentDataPath), Resources (text from <build>/Resources, prefabs and other assets from the
// host's tables, blank placeholders for missing art), Screen, Input (a pointer the host presses or
// holds reads as mouse button 0), Shader and GUI (no rendering).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub. Unity reports true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        // Where the log goes; the host sets it (null: the console's error stream).
        public static Action<LogType, string> Sink;
        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace); }

        static void Write(LogType type, object message, string stack)
        {
            string text = message == null ? "Null" : message.ToString();
            string full = stack == null ? text : text + "\n" + stack;
            if (Sink != null) Sink(type, full); else Console.Error.WriteLine("[" + type + "] " + full);
            Application.Raise(text, stack ?? "", type);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string c, string s, LogType t) { logMessageReceived?.Invoke(c, s, t); }

        /// <summary>
        /// Fixed at Android in this stub, whatever the machine. Unity reports the platform that is
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        static string madeDir;
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mergegun");
                // Made once for each folder, not on every call: PlayerPrefs asks for it on every read.
                if (dir != madeDir) Directory.CreateDirectory(madeDir = dir);
                return dir;
            }
        }
        /// <summary>
        /// Only logs the address in this stub. Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = path;
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int def) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : def; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def) { return Values.TryGetValue(key, out string v) ? v : def; }
        /// <summary>
        /// Each set writes the whole file at once in this stub. Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
    }

    public static class Resources
    {
        // The host's prefab table: a prefab's GameObject by its path, or null.
        public static Func<string, GameObject> Prefabs;
        // The host's table of other assets that missing data files would hold (tween curves), or null.
        public static Func<string, Object> Assets;

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                GameObject prefab = Prefabs?.Invoke(path);
                if (prefab != null) return prefab;
            }
            Object asset = Assets?.Invoke(path);
            if (asset != null && type.IsInstanceOfType(asset)) return asset;
            if (type == typeof(Object)) return null;
            // A missing asset of a concrete type gives a blank placeholder here, where Unity's
            // Resources.Load returns null.
            return Blank(type, Path.GetFileName(path));
        }

        // A blank placeholder of the given type for missing art.
        public static Object Blank(Type type, string name)
        {
            if (type == typeof(GameObject)) { GameObject go = GameObject.Asset(name); return go; }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = GameObject.Asset(name);
                return go.AddComponent(type);
            }
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>
        /// Completes at once and unloads nothing in this stub. Unity's operation runs over later
        /// frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at a 1080 by 1920 portrait screen in this stub. Unity reports the real display
        /// size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; }
    }

    // No pointer or keyboard: the host drives the UI through its event interfaces. A press reads as
    // button 0 down for the next frame, and while the host holds a pointer down, button 0 reads as
    // held (a touch stands for the mouse, as on a phone).
    public static class Input
    {
        static int pressedFrame = -1;
        public static Vector3 mousePosition { get; set; }
        public static bool pointerHeld { get; set; }
        // The host presses the pointer at a screen position.
        public static void Press(Vector3 position)
        {
            mousePosition = position;
            pressedFrame = PlayerLoop.frameCount + 1;
        }
        public static bool GetMouseButton(int b) { return b == 0 && pointerHeld; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && PlayerLoop.frameCount == pressedFrame; }
        /// <summary>
        /// Always 0 in this stub. Unity reads the named axis from its input settings.
        /// </summary>
        public static float GetAxis(string name) { return 0; }
    }

    public static class Shader
    {
        /// <summary>
        /// Does nothing in this stub. Unity sets the value for all shaders.
        /// </summary>
        public static void SetGlobalColor(string name, Color c) { }
        public static void SetGlobalFloat(string name, float f) { }
        public static void SetGlobalVector(string name, Vector3 v) { }
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();
        public bool richText;
        public bool wordWrap;
        public RectOffset border;
    }
    public class GUIStyleState { public Color textColor; public Texture2D background; }
    public class RectOffset
    {
        /// <summary>
        /// The margins are ignored in this stub. Unity's RectOffset keeps them.
        /// </summary>
        public RectOffset(int left, int right, int top, int bottom) { }
    }
    public enum FontStyle { BoldAndItalic }

    // No immediate-mode GUI is drawn: buttons are never pressed.
    public static class GUI
    {
        public static Color backgroundColor { get; set; }
        public static void Label(Rect r, string text, GUIStyle s) { }
        public static bool Button(Rect r, string text, GUIStyle s) { return false; }
        public static string TextField(Rect r, string text, GUIStyle s) { return text; }
    }
    public class GUILayoutOption { }
    public static class GUILayout
    {
        public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
        public static bool Button(string text, params GUILayoutOption[] o) { return false; }
        public static string TextArea(string text, params GUILayoutOption[] o) { return text; }
    }
}
