// Stand-in for the Firebase Unity SDK's Firebase.RemoteConfig: the service's values are the settings file remoteconfig.json beside this one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Firebase.RemoteConfig
{
    public static class RemoteConfigService
    {
        // The settings file as copied beside the build; a test may point this at another file.
        public static string settingsFile = Path.Combine(AppContext.BaseDirectory, "Firebase", "remoteconfig.json");
        static Dictionary<string, JsonElement> fetched;
        static Dictionary<string, JsonElement> active = new Dictionary<string, JsonElement>();

        // Reads the service's values; they are used after Activate.
        public static void Fetch() => fetched = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(settingsFile));

        public static bool Activate()
        {
            if (fetched == null) return false;
            active = fetched;
            fetched = null;
            return true;
        }

        // The active value of a key as a number (the console may hold it as a number or a string); 0 when unset.
        public static long GetLong(string key) => active.TryGetValue(key, out JsonElement v) && long.TryParse(v.ToString(), out long n) ? n : 0;
    }
}
