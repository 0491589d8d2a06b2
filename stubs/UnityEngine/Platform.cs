// Stand-in of the Unity engine (not Unity itself): input, time, screen, application, the player
// log and PlayerPrefs. What the device would give comes from the host (Host.cs); the log and the
// PlayerPrefs live in files under Application.persistentDataPath, so a restart keeps them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] _touches = new Touch[0];
        static bool _held, _down, _up;
        static Vector3 _mouse;

        internal static void BeginFrame()
        {
            _touches = Host.touches;
            _down = Host.mouseButton && !_held;
            _up = !Host.mouseButton && _held;
            _held = Host.mouseButton;
            _mouse = Host.mousePosition;
        }

        public static int touchCount { get { return _touches.Length; } }

        public static Touch GetTouch(int index) { return _touches[index]; }

        public static Vector3 mousePosition { get { return _mouse; } }

        /// <summary>
        /// Unity also reports buttons 1 and 2. Here any button but 0 always gives false, and the
        /// same holds for the Down and Up calls below.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _held; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Unity lets a script set this step, which starts at 0.02. Here it is fixed and cannot be
        /// set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
        public static float dpi { get { return Host.screenDpi; } }
    }

    public enum RuntimePlatform { IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.platform; } }
        public static string persistentDataPath { get { return Host.persistentDataPath; } }
        /// <summary>
        /// Unity reports the device's real connection. Here it is always the local network.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string version { get { return "1.0"; } }
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Unity opens the address in the system's browser. This stub only writes it to the log.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
    }

    public enum ConnectionTesterStatus { Error, PublicIPIsConnectable }

    public static class Network
    {
        /// <summary>The stand-in cannot test the device's connection.</summary>
        public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Error; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Unity gives the device's model. This stub gives the host machine's name.
        /// </summary>
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public enum ShadowQuality { Disable, HardOnly, All }

    public static class QualitySettings
    {
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>The player log: Application.persistentDataPath/Player.log.</summary>
    public static class Debug
    {
        static readonly object _lock = new object();
        static StreamWriter _log;

        /// <summary>
        /// Unity gives true only in a development build. Here it is always true.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        static void Write(string level, object message)
        {
            lock (_lock)
            {
                if (_log == null)
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    _log = new StreamWriter(Path.Combine(Application.persistentDataPath, "Player.log"), true) { AutoFlush = true };
                }
                _log.WriteLine(level + message);
            }
        }

        internal static void Close()
        {
            lock (_lock)
            {
                _log?.Dispose();
                _log = null;
            }
        }

        public static void Log(object message) { Write("", message); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    /// <summary>Kept in Application.persistentDataPath/PlayerPrefs.json, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (_prefs == null)
                    _prefs = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return _prefs;
            }
        }

        internal static void Unload() { _prefs = null; }

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        /// <summary>The stored text of a key of the given kind ('i', 'f' or 's'), or null.</summary>
        static string Get(string key, char kind)
        {
            return Prefs.TryGetValue(key, out var v) && v[0] == kind ? v.Substring(2) : null;
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }

        public static void SetString(string key, string value) { Set(key, "s:" + value); }

        public static int GetInt(string key) { var v = Get(key, 'i'); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }

        public static float GetFloat(string key) { var v = Get(key, 'f'); return v == null ? 0 : float.Parse(v, CultureInfo.InvariantCulture); }

        public static string GetString(string key) { return Get(key, 's') ?? ""; }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static void DeleteAll()
        {
            Prefs.Clear();
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }
}
