// Stand-in for the Unity engine: time, the console, saved preferences, scene loading and input.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
        public static int frameCount;
        /// <summary>
        /// Read-only here; Unity lets scripts set it.
        /// </summary>
        public static readonly float fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Runtime.Log(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working directory, so progress outlives a run.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static void Write() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each SetInt rewrites the file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            Write();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Runtime.RequestScene(name);
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url + " (there is no browser)");
    }

    /// <summary>The headless screen has a fixed size.</summary>
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Runtime.down.Contains(key);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }
}
