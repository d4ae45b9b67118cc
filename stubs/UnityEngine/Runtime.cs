// Stand-in for the Unity engine (not the engine itself): time, input fed by the Host, screen,
// application, PlayerPrefs kept in a file, debug log, system info and random numbers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// These are plain writable fields here. In Unity, time, deltaTime, smoothDeltaTime,
        /// unscaledDeltaTime and realtimeSinceStartup are read-only properties that the engine
        /// advances itself.
        /// </summary>
        public static float time, deltaTime = 0.02f, smoothDeltaTime = 0.02f, unscaledDeltaTime = 0.02f, realtimeSinceStartup;
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
        JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12
    }

    public struct Touch
    {
        public int fingerId; public Vector2 position; public int tapCount;
    }

    /// <summary>Input as the Host feeds it: keys down for one frame, held keys, axes, the mouse button.</summary>
    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), nextDown = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouseDown, nextMouseDown;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int i) { return touches[i]; }

        public static void PressKey(KeyCode k) { nextDown.Add(k); }
        public static void HoldKey(KeyCode k, bool hold) { if (hold) { held.Add(k); nextDown.Add(k); } else held.Remove(k); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void Click() { nextMouseDown = true; }
        internal static void BeginFrame()
        {
            down = nextDown; nextDown = new HashSet<KeyCode>();
            mouseDown = nextMouseDown; nextMouseDown = false;
        }
        internal static void Reset() { down.Clear(); held.Clear(); nextDown.Clear(); axes.Clear(); mouseDown = nextMouseDown = false; }

        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKey(KeyCode k) { return down.Contains(k) || held.Contains(k); }
        /// <summary>
        /// An axis that was never set gives 0 here. Unity throws an ArgumentException for an axis
        /// not defined in its input settings.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && mouseDown; }
    }

    public static class Screen
    {
        public static int width = 960, height = 640;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static int loadedLevel = -1;
        public static bool runInBackground;
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        /// <summary>
        /// Only logs the URL. Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Engine.Log("OpenURL: " + url); }
    }

    /// <summary>PlayerPrefs in a plain text file (key, type, value a line); Save writes it.</summary>
    public static class PlayerPrefs
    {
        /// <summary>The file; the Host sets it from its setting before the first scene.</summary>
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
        static Dictionary<string, object> values;
        static Dictionary<string, object> Values { get { if (values == null) Reload(); return values; } }

        public static void Reload()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                string v = Uri.UnescapeDataString(p[2]);
                values[Uri.UnescapeDataString(p[0])] = p[1] == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "float" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
            }
        }
        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
        public static IEnumerable<KeyValuePair<string, object>> All { get { return Values; } }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : def; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float def) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : def; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : def; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("Debug: " + message); }
        public static void LogException(Exception e) { Engine.Log("Exception: " + e); }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.OSVersion.Platform + " " + Environment.ProcessorCount + " cores"; } }
        public static string deviceUniqueIdentifier
        {
            // Comes from an environment setting or the machine and user names. Unity derives it
            // from the device itself.
            get { return Environment.GetEnvironmentVariable("DEVICE_ID") ?? Environment.MachineName + "-" + Environment.UserName; }
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// Max is never returned here, because NextDouble stays below 1. Unity's float Range can
        /// return max itself.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }
}
