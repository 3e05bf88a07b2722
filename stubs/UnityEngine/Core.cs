// Stand-in for the Unity engine's services: Debug, Application, Time, Input, Screen, SystemInfo, PlayerPrefs, Resources.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static readonly object s_Lock = new object();

        // Prints a line of the player's output.
        internal static void Print(string line)
        {
            lock (s_Lock) Console.Out.WriteLine(line);
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Print("[" + type.ToString().ToLowerInvariant() + "] " + text);
            Application.Logged(text, type == LogType.Exception ? Environment.StackTrace : "", type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>Device actions (OpenURL, Quit, ...) in the order the app asked for them.</summary>
        public static readonly List<string> DeviceActions = new List<string>();
        /// <summary>Set once the app asked to quit; the player then stops.</summary>
        public static bool QuitRequested { get; private set; }

        internal static void Logged(string condition, string stackTrace, LogType type)
        {
            LogCallback cb = logMessageReceived;
            if (cb != null) cb(condition, stackTrace, type);
        }

        /// <summary>Records and prints a device action: "[device] what".</summary>
        public static void Device(string action)
        {
            lock (DeviceActions) DeviceActions.Add(action);
            Debug.Print("[device] " + action);
        }

        public static string persistentDataPath
        {
            get
            {
                string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA") ?? "userdata");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Always Android and "1.0" here; Unity reports the platform the player actually runs on
        /// and the version from the player settings.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0"; } }

        public static void OpenURL(string url) { Device("OpenURL " + url); }
        public static void Quit()
        {
            Device("Quit");
            QuitRequested = true;
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_Last;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void BeginFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float dt = Mathf.Min((float)(now - s_Last), maximumDeltaTime);
            s_Last = now;
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();

        /// <summary>Holds a key down for the next frame and releases it in the one after, as the player's "key" command does.</summary>
        public static void PressKey(KeyCode key) { s_Down.Add(key); s_Held.Add(key); }
        internal static void EndFrame()
        {
            s_Up.Clear();
            s_Up.UnionWith(s_Held);
            s_Down.Clear(); s_Held.Clear();
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

    public static class Screen
    {
        static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;
        /// <summary>
        /// A fixed 1080 by 1920 screen, swapped for the landscape orientations; Unity reports the
        /// device's real resolution.
        /// </summary>
        public static int width { get { return IsLandscape ? 1920 : 1080; } }
        public static int height { get { return IsLandscape ? 1080 : 1920; } }
        static bool IsLandscape { get { return s_Orientation == ScreenOrientation.LandscapeLeft || s_Orientation == ScreenOrientation.LandscapeRight; } }
        public static ScreenOrientation orientation
        {
            get { return s_Orientation; }
            set { if (s_Orientation != value) Application.Device("Screen orientation " + value); s_Orientation = value; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device-id");
                // A random 40-character value kept in the persistent data folder, so clearing that
                // folder changes it; Unity derives the identifier from the device.
                if (!File.Exists(file))
                    File.WriteAllText(file, string.Concat(Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N")).Substring(0, 40));
                return File.ReadAllText(file).Trim();
            }
        }
    }

    // Key/value store kept as a file of "key<TAB>kind<TAB>value" lines in the persistent data folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) s_Values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return s_Values;
            }
        }
        /// <summary>
        /// Every set rewrites the whole file at once; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(GetString(key, null), out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return float.TryParse(GetString(key, null), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
    }

    // Resources.Load: GameObjects are the children of the inactive root object named "Resources" (the prefab
    // templates the start builds); a sprite or texture with no art is a blank placeholder named after its path.
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Sprite)) return Sprite.Create(Texture2D.Blank(path), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture) || type == typeof(Texture2D)) return Texture2D.Blank(path);
            GameObject root = EngineLoop.Roots().FirstOrDefault(g => g.name == "Resources");
            Transform found = root == null ? null : root.transform.Find(path);
            if (found != null) return found.gameObject;
            // A missing path loaded as a plain Object still gives a blank texture here; Unity
            // returns null when nothing is at the path.
            if (type == typeof(Object)) return Texture2D.Blank(path);
            return null;
        }
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// Reports done at once and unloads nothing; Unity's unload runs asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_IsDone = true }; }
    }

    // Immediate-mode drawing: there is no renderer, so nothing is drawn.
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class GUI
    {
        /// <summary>
        /// Always false because nothing is drawn or clicked; Unity returns true on the frame the
        /// button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
    }

    // Android bridge: a plain stand-in that does nothing.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public delegate void AndroidJavaRunnable();
}
