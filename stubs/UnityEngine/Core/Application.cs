// Stand-in for Unity's UnityEngine.Application, RuntimePlatform and PlayerPrefs; not the real engine.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at true; Unity gives false in the Editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Fixed at Android, not the running platform as in Unity.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath => EngineHost.DataPath;
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => EngineHost.RequestQuit();
        /// <summary>
        /// Only records and prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            System.Console.WriteLine("[OpenURL] " + url);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_data;
        static string FilePath => Path.Combine(EngineHost.DataPath, "playerprefs.json");

        static Dictionary<string, object> Data
        {
            get
            {
                if (s_data != null) return s_data;
                s_data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    try
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                        foreach (var p in doc.RootElement.EnumerateObject())
                        {
                            var v = p.Value.GetProperty("v");
                            switch (p.Value.GetProperty("t").GetString())
                            {
                                case "i": s_data[p.Name] = v.GetInt32(); break;
                                default: s_data[p.Name] = v.GetString(); break;
                            }
                        }
                    }
                    catch (System.Exception e) { Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message); }
                }
                return s_data;
            }
        }

        /// <summary>
        /// Saves on every set; Unity writes on Save or at quit.
        /// </summary>
        static void Set(string key, object value) { Data[key] = value; Save(); }
        static T Get<T>(string key, T def) => Data.TryGetValue(key, out var v) && v is T t ? t : def;

        public static void SetInt(string key, int value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        static void Save()
        {
            var d = new Dictionary<string, Dictionary<string, object>>();
            foreach (var kv in Data)
                d[kv.Key] = new Dictionary<string, object> { ["t"] = kv.Value is int ? "i" : kv.Value is float ? "f" : "s", ["v"] = kv.Value };
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(d));
        }

        internal static void ResetAll() => s_data = null;
    }
}
