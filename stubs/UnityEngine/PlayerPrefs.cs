// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in a JSON file in Application.persistentDataPath (the engine is not available here).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static string loadedFrom;
        static Dictionary<string, string[]> prefs = new Dictionary<string, string[]>();
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string[]> Prefs
        {
            get
            {
                string f = File;
                if (loadedFrom != f)
                {
                    loadedFrom = f;
                    prefs = System.IO.File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(f)) : new Dictionary<string, string[]>();
                }
                return prefs;
            }
        }
        static string Get(string key, string kind) => Prefs.TryGetValue(key, out var v) && v[0] == kind ? v[1] : null;
        /// <summary>
        /// Each Set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, string kind, string value) { Prefs[key] = new[] { kind, value }; Save(); }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, "i") is string s ? int.Parse(s) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, "f") is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "s") ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s", value ?? "");
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs));
    }
}
