// Stand-in for Unity's PlayerPrefs: keys kept in memory, and written to a JSON file when the host names one
// (Host.Reset clears them; Use is the host's addition).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        /// <summary>Host's addition: keeps the prefs in this file (loaded now if it exists), or only in memory when null.</summary>
        public static void Use(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (path != null && File.Exists(path))
            {
                values = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path));
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && !(value is string) ? System.Convert.ToInt32(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllText(file, JsonConvert.SerializeObject(values));
            }
        }

        private static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }
    }
}
