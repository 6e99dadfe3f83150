// Replacement for the Anti-Cheat Toolkit's ObscuredPrefs: only the members that SaveWrapper calls.
// Values are kept plain, each with its kind; Save writes them all to one file in the working
// directory, read back at first use.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public const string fileName = "ObscuredPrefs.json";

        public class Values
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Values values;

        static Values Prefs
        {
            get {
                if (values == null) {
                    values = File.Exists(fileName)
                        ? JsonSerializer.Deserialize<Values>(File.ReadAllText(fileName)) : new Values();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Prefs.ints.Remove(key);
            Prefs.floats.Remove(key);
            Prefs.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            Set(Prefs.ints, key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(Prefs.floats, key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(Prefs.strings, key, value);
        }

        public static int GetInt(string key, int defval)
        {
            return Prefs.ints.TryGetValue(key, out int value) ? value : defval;
        }

        public static float GetFloat(string key, float defval)
        {
            return Prefs.floats.TryGetValue(key, out float value) ? value : defval;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defval)
        {
            return Prefs.strings.TryGetValue(key, out string value) ? value : defval;
        }

        public static void Save()
        {
            // The toolkit's version stores values encrypted in PlayerPrefs; this one writes plain
            // JSON to its own file.
            File.WriteAllText(fileName, JsonSerializer.Serialize(Prefs));
        }

        // A key holds one kind at a time.
        static void Set<T>(Dictionary<string, T> kind, string key, T value)
        {
            DeleteKey(key);
            kind[key] = value;
        }
    }
}
