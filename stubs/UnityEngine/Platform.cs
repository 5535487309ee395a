// Stands in for the Unity engine: the device and platform side (application, screen, input, logs, prefs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        static string _PersistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                // Unity chooses this folder per platform and reads no environment variable; here
                // it is UNITY_PERSISTENT_DATA_PATH when that is set, else a unity-player folder in
                // the system temp directory, created on the first read.
                if (_PersistentDataPath == null)
                {
                    string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    _PersistentDataPath = string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "unity-player") : p;
                    Directory.CreateDirectory(_PersistentDataPath);
                }
                return _PersistentDataPath;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                // Unity keeps the cache in a platform folder of its own; here it is a cache
                // subfolder of persistentDataPath, created again on each read.
                string p = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        // The stand-in plays the desktop player's part.
        public static bool isMobilePlatform => false;

        /// <summary>
        /// Unity hands the URL to the system to open; this only logs it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit() => Player.Quit();
    }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// These sizes are fixed, unlike Unity, which reports the display: only Portrait gives
        /// 1080x1920, so PortraitUpsideDown gives 1920x1080 just as the landscape values do.
        /// </summary>
        public static int width => orientation == ScreenOrientation.Portrait ? 1080 : 1920;
        public static int height => orientation == ScreenOrientation.Portrait ? 1920 : 1080;
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    // No key, button or touch is ever pressed.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => false;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // Unlike Unity's hardware-based id, this hashes the machine name together with
                // persistentDataPath, so setting UNITY_PERSISTENT_DATA_PATH to another folder
                // gives another id.
                byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Application.persistentDataPath));
                return Convert.ToHexString(h).ToLowerInvariant();
            }
        }

        public static string deviceModel => "PC";
        public static string processorType => "x86_64";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    // No rendering, so there is no picture to save.
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) { }
    }

    public static class QualitySettings
    {
        static int _Level = 3;
        public static int GetQualityLevel() => _Level;
        public static void SetQualityLevel(int index) => _Level = index;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    // Immediate-mode debug GUI: nothing is drawn and nothing is clicked.
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text) { }
        public static string TextField(Rect position, string text) => text;
    }

    public sealed class Ping
    {
        public Ping(string address) { }
        // No ICMP here: the ping never answers, as with no network.
        public bool isDone => false;
    }

    // A real key-value store kept as JSON in persistentDataPath/PlayerPrefs.json.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _Store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Store
        {
            get
            {
                if (_Store != null) return _Store;
                _Store = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        string v = p.Value[1].GetString();
                        switch (p.Value[0].GetString())
                        {
                            case "i": _Store[p.Name] = int.Parse(v, CultureInfo.InvariantCulture); break;
                            case "f": _Store[p.Name] = float.Parse(v, CultureInfo.InvariantCulture); break;
                            default: _Store[p.Name] = v; break;
                        }
                    }
                }
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
                return _Store;
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Store[key] = value;
        public static float GetFloat(string key, float defaultValue) => Store.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => Store[key] = value;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Store[key] = value;
        public static bool HasKey(string key) => Store.ContainsKey(key);
        public static void DeleteKey(string key) => Store.Remove(key);
        public static void DeleteAll() => Store.Clear();

        public static void Save()
        {
            if (_Store == null) return;
            var o = new Dictionary<string, string[]>();
            foreach (var kv in _Store)
                o[kv.Key] = kv.Value switch
                {
                    int i => new[] { "i", i.ToString(CultureInfo.InvariantCulture) },
                    float f => new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) },
                    _ => new[] { "s", (string)kv.Value },
                };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(o));
        }
    }
}
