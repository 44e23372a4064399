// Stand-in for Unity's UnityEngine.PlayerPrefs (Unity engine): int/float/string values kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        sealed class Entry
        {
            public string type { get; set; }
            public string value { get; set; }
        }

        static Dictionary<string, Entry> s_Values;
        static string s_LoadedFrom;

        /// <summary>
        /// Values live in one JSON file under persistentDataPath, unlike Unity, which uses platform
        /// storage such as the registry or a plist.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, Entry> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values == null || s_LoadedFrom != path)
                {
                    s_LoadedFrom = path;
                    s_Values = null;
                    if (File.Exists(path))
                    {
                        try { s_Values = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)); }
                        catch (JsonException) { s_Values = null; }
                    }
                    s_Values ??= new Dictionary<string, Entry>();
                }
                return s_Values;
            }
        }

        static void Set(string key, string type, string value)
        {
            Values[key] = new Entry { type = type, value = value };
            // Each set writes the whole file at once, unlike Unity, which keeps changes in memory
            // until Save or quit.
            Save();
        }

        static bool TryGet(string key, string type, out string value)
        {
            value = null;
            if (key == null || !Values.TryGetValue(key, out Entry e) || e.type != type) return false;
            value = e.value;
            return true;
        }

        public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "string", value ?? "");

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            TryGet(key, "int", out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;

        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) =>
            TryGet(key, "float", out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => TryGet(key, "string", out string v) ? v : defaultValue;

        public static bool HasKey(string key) => key != null && Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (key != null && Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }

        /// <summary>Forgets the in-memory copy; the next call reads the file again.</summary>
        internal static void Reset()
        {
            s_Values = null;
            s_LoadedFrom = null;
        }
    }
}
