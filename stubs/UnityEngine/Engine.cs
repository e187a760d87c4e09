// Stand-in for the Unity engine: runtime services (Time, Application, PlayerPrefs, Debug, Input, SystemInfo) and enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }
    public enum SystemLanguage { English = 10, Portuguese = 28, Spanish = 34 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
    public enum KeyCode { Escape = 27 }

    // Game time: the player loop advances it by a fixed step per frame.
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceivedThreaded;

        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;
        public static string version { get; internal set; } = "1.0";
        public static string unityVersion => "5.6.7f1";
        public static bool genuine => true;
        /// <summary>
        /// Always false in this stub, even when platform is set to Android or IPhonePlayer; Unity
        /// reports true on those platforms.
        /// </summary>
        public static bool isMobilePlatform => false;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static string dataPath { get; internal set; } = Path.Combine(Environment.CurrentDirectory, "Assets").Replace('\\', '/');
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static readonly List<string> openedUrls = new List<string>();
        internal static bool quitRequested;

        public static void OpenURL(string url) { openedUrls.Add(url); Console.Out.WriteLine("[OpenURL] " + url); }
        /// <summary>
        /// Only raises a flag here; in a Unity player the call ends the application.
        /// </summary>
        public static void Quit() => quitRequested = true;

        internal static void Log(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            Console.Out.WriteLine(text);
            logMessageReceivedThreaded?.Invoke(text, "", type);
        }
    }

    // The device's screen, in pixels (a 720p phone in landscape).
    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(LogType.Log, message);
        public static void LogWarning(object message) => Application.Log(LogType.Warning, message);
    }

    // Kept on the device, as on a phone: Save() writes them to a file named after the device's id, in the folder that the
    // setting ZENMERIA_PREFS names (else the user's local application data, Zenmeria/PlayerPrefs); that device's next start reads them.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(Environment.GetEnvironmentVariable("ZENMERIA_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zenmeria", "PlayerPrefs"), SystemInfo.deviceUniqueIdentifier + ".json");
        static readonly Dictionary<string, string> strings = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue) => strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => strings[key] = value;
        public static void DeleteAll() => strings.Clear();
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(strings));
        }
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// An index past the last touch gives a default Touch at the origin in this stub, where
        /// Unity throws.
        /// </summary>
        public static Touch GetTouch(int index) => index < touches.Count ? touches[index] : default;
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; internal set; } = Environment.GetEnvironmentVariable("ZENMERIA_DEVICE_ID") ?? "standin-device-0001";
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static string graphicsDeviceType => "Null";
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };

        // Project layers get the free user slots 8..31 in order of first use.
        public static int NameToLayer(string layerName)
        {
            // A name that is not yet known gets the next number here, 8 for the first since five
            // names are built in, up to 31 and then -1; Unity returns -1 for any layer name that
            // is not defined.
            if (!layers.TryGetValue(layerName, out var n)) layers[layerName] = n = layers.Count < 24 + 5 ? 3 + layers.Count : -1;
            return n;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class GUILayout
    {
        internal static readonly HashSet<string> drawn = new HashSet<string>();
        internal static string pressed;
        public static void BeginVertical() { }
        public static bool Button(string text)
        {
            drawn.Add(text);
            if (pressed != text) return false;
            pressed = null;
            return true;
        }
        public static void EndVertical() { }
    }

    // The Java side answers as a device that tells nothing: an empty object for an object, else null or 0.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Nothing<T>();
        public void Call(string methodName, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) => Nothing<T>();
        static T Nothing<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }
}
