// Stand-in for the Unity engine: Application, Screen, Time, Input, PlayerPrefs (kept in a file),
// Debug (writes Player.log) and JsonUtility (hands on to System.Text.Json).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>How the device reaches the network.</summary>
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    /// <summary>The screen orientations the scripts ask for.</summary>
    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3
    }

    /// <summary>The running application: data folder, network state, URLs and quitting.</summary>
    public static class Application
    {
        static string madePath;

        /// <summary>$UNITY_PERSISTENT_DATA_PATH, else ~/.local/share/VirusVaccine (created on use).</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                {
                    // Unity builds this path from the company and product names, on Linux under
                    // ~/.config/unity3d, and reads no environment variable for it.
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "VirusVaccine");
                }
                if (p != madePath)
                {
                    Directory.CreateDirectory(p);
                    madePath = p;
                }
                return p;
            }
        }

        public static NetworkReachability internetReachability => Host.Reachability;

        /// <summary>
        /// The URL is only recorded for the driver, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Host.OpenedUrls.Add(url);

        /// <summary>
        /// Only a flag for the driver is set here, while Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    /// <summary>A 1920 by 1080 screen.</summary>
    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width => 1920;

        public static int height => 1080;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>Simulated time: frames of Host.FrameTime seconds, scaled by timeScale.</summary>
    public static class Time
    {
        internal static bool inFixed;
        static float frameDelta;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;

        public static float time { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void BeginFrame(float frameTime)
        {
            frameDelta = frameTime * timeScale;
            time += frameDelta;
        }

        internal static void ResetClock()
        {
            inFixed = false;
            frameDelta = 0f;
            time = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    /// <summary>The mouse position, set by the driver.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    /// <summary>Saved settings, written through to PlayerPrefs.json in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        // Each value is kept as text behind its kind: "i:3", "f:0.5", "s:name".
        static Dictionary<string, string> store;
        static string storePath;

        static Dictionary<string, string> S
        {
            get
            {
                string p = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || p != storePath)
                {
                    storePath = p;
                    try
                    {
                        store = File.Exists(p) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(p)) : null;
                    }
                    catch (Exception e) when (e is IOException || e is JsonException)
                    {
                        store = null;
                    }
                    store ??= new Dictionary<string, string>();
                }
                return store;
            }
        }

        internal static void Reload() => store = null;

        static string Get(string key, char kind) => S.TryGetValue(key, out string v) && v[0] == kind ? v.Substring(2) : null;

        static void Set(string key, char kind, string value)
        {
            S[key] = kind + ":" + value;
            // Every set writes the whole file at once, while Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static bool HasKey(string key) => S.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));

        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, 's', value ?? "");

        public static void DeleteAll()
        {
            S.Clear();
            Save();
        }

        public static void Save() => File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(S));
    }

    /// <summary>Writes to Player.log in persistentDataPath, as a built game does.</summary>
    public static class Debug
    {
        static readonly object gate = new();
        static readonly HashSet<string> opened = new();
        static StreamWriter writer;
        static string writerPath;

        public static void Log(object message) => Write("", message);

        public static void LogError(object message) => Write("Error: ", message);

        public static void LogException(Exception exception) => Write("Exception: ", exception);

        internal static void Close()
        {
            lock (gate)
            {
                writer?.Dispose();
                writer = null;
            }
        }

        static void Write(string kind, object message)
        {
            lock (gate)
            {
                try
                {
                    string path = Path.Combine(Application.persistentDataPath, "Player.log");
                    if (writer == null || writerPath != path)
                    {
                        writer?.Dispose();
                        writer = new StreamWriter(path, !opened.Add(path)) { AutoFlush = true };
                        writerPath = path;
                    }
                    writer.WriteLine(kind + (message?.ToString() ?? "Null"));
                }
                catch (IOException)
                {
                    writer = null;
                }
            }
        }
    }

    /// <summary>JSON of public fields, handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes and reads public properties, while Unity's JsonUtility
        /// handles only serializable fields. Private fields marked [SerializeField] are left out
        /// here, though Unity includes them.
        /// </summary>
        internal static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
