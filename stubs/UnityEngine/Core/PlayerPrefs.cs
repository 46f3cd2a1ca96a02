// Stand-in for UnityEngine.PlayerPrefs (Unity engine): a JSON file "playerprefs.json" in persistentDataPath, loaded
// lazily and written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                var path = FilePath;
                if (values != null && loadedFrom == path)
                    return values;
                loadedFrom = path;
                return values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            }
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            // The file is written on every set here, whereas Unity keeps changes in memory until
            // Save or application quit.
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        internal static void Drop()
        {
            values = null;
            loadedFrom = null;
        }
    }
}
