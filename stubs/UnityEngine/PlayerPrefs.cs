// Stand-in for UnityEngine.PlayerPrefs (Unity engine): int and string values by key (a float read
// from the file is kept), in a text file (env PLAYERPREFS_FILE, else playerprefs.txt in the working
// folder), one line per key ("type TAB key TAB value", backslash escapes), read when first used and
// again after a world reset, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "playerprefs.txt";

        // Forgets the cache; the next use reads the file again.
        internal static void Reload()
        {
            values = null;
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s) =>
            Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                {
                    return values;
                }
                values = new Dictionary<string, object>();
                foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 3)
                    {
                        string text = Unescape(parts[2]);
                        values[Unescape(parts[1])] = parts[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                            : parts[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                    }
                }
                return values;
            }
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type + "\t" + Escape(pair.Key) + "\t" + Escape(text) + "\n");
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, sb.ToString());
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        // A key set with another type gives the default, as in Unity.
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
