// Stands in for the Unity engine's PlayerPrefs (kept in PlayerPrefs.json under Engine.DataFolder, in memory without one).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (file == null || !File.Exists(file))
                return;
            try
            {
                JObject data = JObject.Parse(File.ReadAllText(file));
                foreach (KeyValuePair<string, JToken> p in data)
                {
                    if (p.Value.Type == JTokenType.Integer)
                        values[p.Key] = p.Value.Value<int>();
                    else if (p.Value.Type == JTokenType.Float)
                        values[p.Key] = p.Value.Value<float>();
                    else
                        values[p.Key] = p.Value.Value<string>();
                }
            }
            catch (JsonException e)
            {
                Debug.LogException(e);
            }
        }

        internal static void ClearMemory()
        {
            values.Clear();
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }

        // A key of another type reads as the default, as in the engine.
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key) { values.Remove(key); }

        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            // Without a file set by UseFile, Save writes nothing and the values last only as long
            // as the process, unlike Unity, which keeps them in persistent storage.
            if (file == null)
                return;
            JObject data = new JObject();
            foreach (KeyValuePair<string, object> p in values)
            {
                if (p.Value is float)
                    data[p.Key] = new JValue((double)(float)p.Value);
                else
                    data[p.Key] = JToken.FromObject(p.Value);
            }
            File.WriteAllText(file, data.ToString());
        }
    }
}
