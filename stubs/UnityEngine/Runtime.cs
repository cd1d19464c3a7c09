// Stand-in for the engine (UnityEngine): time, logging, the application, screen, input, saved preferences and attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
        static float levelLoadedAt;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() { levelLoadedAt = time; }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where every log line goes; the host prints them.</summary>
        public static TextWriter Output = Console.Out;
        /// <summary>Called with each line and its type.</summary>
        public static event Action<string, LogType> Logged;

        static void Write(LogType type, object message)
        {
            string line = (type == LogType.Log ? "" : type + ": ") + (message == null ? "Null" : message.ToString());
            lock (Output) Output.WriteLine(line);
            if (Logged != null) Logged(line, type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is dropped here, while Unity uses it to link the message to that
        /// object in the editor's console.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }
        public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, message ?? "Assertion failed"); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string persistent;
        /// <summary>The game runs as its Android build does.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string version { get; set; } = "1.0.0";
        /// <summary>
        /// Always true here, unlike Unity, where it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The folder of the shipped assets (Assets/, next to the game's library).</summary>
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// <summary>Where saved data is kept across runs; tests point it at a folder of their own.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistent == null)
                    persistent = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
                        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TowerDefence");
                Directory.CreateDirectory(persistent);
                return persistent;
            }
            set { persistent = value; PlayerPrefs.Reload(); }
        }
        /// <summary>The last address the game asked to open (no browser here).</summary>
        public static string LastOpenedURL { get; private set; }
        /// <summary>
        /// Nothing is opened: the address is only recorded and logged, while Unity hands it to the
        /// system browser.
        /// </summary>
        public static void OpenURL(string url) { LastOpenedURL = url; Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Only logs and raises QuitRequested for the host to act on, while Unity closes the
        /// player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); QuitRequested = true; }
        public static bool QuitRequested { get; private set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        /// <summary>
        /// Stored but with no effect, and it starts at 0, whereas Unity starts it at
        /// SleepTimeout.SystemSetting.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        /// <summary>A stable id for this machine and data folder, as a device id is.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = PlayerPrefs.GetString("__deviceId", "");
                if (id == "") { id = Guid.NewGuid().ToString("N"); PlayerPrefs.SetString("__deviceId", id); }
                return id;
            }
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>No keyboard, mouse or touch here: the host clicks by sending the click message.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        /// <summary>
        /// Gives 0 for any name, while Unity throws for an axis that is not set up in the Input
        /// settings.
        /// </summary>
        public static float GetAxis(string axis) { return 0; }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
    }

    /// <summary>Saved preferences, kept in a JSON file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                return values;
            }
        }
        internal static void Reload() { values = null; }

        /// <summary>
        /// Every set writes the whole file at once, while Unity keeps changes in memory until Save
        /// or a normal quit.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }
        static T Get<T>(string key, T def)
        {
            object v;
            if (!Values.TryGetValue(key, out v) || v == null) return def;
            // A stored value of another kind is converted where it can be, so "5" saved with
            // SetString reads back as 5 from GetInt, whereas Unity gives the default for a type
            // mismatch.
            try { return (T)Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture); }
            catch (Exception) { return def; }
        }
        public static void SetInt(string key, int v) { Set(key, v); }
        public static void SetFloat(string key, float v) { Set(key, v); }
        public static void SetString(string key, string v) { Set(key, v); }
        public static int GetInt(string key, int def = 0) { return Get(key, def); }
        public static float GetFloat(string key, float def = 0) { return Get(key, def); }
        public static string GetString(string key, string def = "") { return Get(key, def); }
        public static void Save() { System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Values)); }
    }

    /// <summary>As the engine's serializer: the public and [SerializeField] fields only, never properties.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
        public static string ToJson(object obj, bool pretty) { return JsonConvert.SerializeObject(obj, pretty ? Formatting.Indented : Formatting.None, settings); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static object FromJson(string json, Type type) { return JsonConvert.DeserializeObject(json, type, settings); }

        /// <summary>
        /// Only the member list is limited, so dictionaries, top-level arrays and plain values
        /// still go through Json.NET, which Unity's JsonUtility does not support.
        /// </summary>
        sealed class FieldsOnly : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type type)
            {
                var fields = new List<System.Reflection.MemberInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && !fields.Exists(m => m.Name == f.Name)) fields.Add(f);
                return fields;
            }

            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines = 3, int maxLines = 3) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
