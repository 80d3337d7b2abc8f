// Stand-in for the engine's PlayerPrefs: a plain replacement so the game's code runs; no rendering/audio.
// Kept in the JSON file prefs.json of the folder GAME_PREFS_DIR (default ~/.game-prefs), a device's
// own; written at every change and at Save/Quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> s_Data; // key -> [kind ("i","f","s"), value]
        static string s_File;

        internal static string FilePath
        {
            get
            {
                if (s_File != null) return s_File;
                var dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-prefs");
                return s_File = Path.Combine(dir, "prefs.json");
            }
        }

        static Dictionary<string, string[]> Data
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Data = new Dictionary<string, string[]>();
                try
                {
                    if (File.Exists(FilePath))
                        s_Data = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? s_Data;
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message); }
                return s_Data;
            }
        }

        static string Get(string key, string kind) => Data.TryGetValue(key, out var v) && v.Length == 2 && v[0] == kind ? v[1] : null;
        static void Set(string key, string kind, string value) { Data[key] = new[] { kind, value }; Save(); }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, "s") ?? defaultValue;
        public static int GetInt(string key, int defaultValue) => int.TryParse(Get(key, "i"), out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue) =>
            float.TryParse(Get(key, "f"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Set(key, "s", value ?? "");
        public static void SetInt(string key, int value) => Set(key, "i", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }

        public static void Save()
        {
            if (s_Data == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(s_Data));
            File.Move(tmp, FilePath, true);
        }
    }
}
