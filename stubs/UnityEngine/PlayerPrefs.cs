// Stand-in for Unity 4's engine API: PlayerPrefs (kept in prefs.json in the persistent data folder),
// Resources.Load (registered prefabs and text files) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static bool dirty;
        static bool hooked;

        static string FilePath
        {
            // An empty persistentDataPath gives no file, so in this stub prefs are neither loaded
            // nor saved and last only for the run; Unity always keeps them in the platform's own
            // storage.
            get { return Application.persistentDataPath == "" ? null : Path.Combine(Application.persistentDataPath, "prefs.json"); }
        }

        static Store Data
        {
            get
            {
                if (store != null) return store;
                if (!hooked)
                {
                    hooked = true;
                    AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush();
                }
                string path = FilePath;
                store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                return store;
            }
        }

        internal static void Reload()
        {
            store = null;
            dirty = false;
        }

        /// <summary>Writes unsaved changes (as Unity does when the application quits).</summary>
        internal static void Flush()
        {
            if (dirty) Save();
        }

        public static void Save()
        {
            string path = FilePath;
            dirty = false;
            if (path == null || store == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(store));
        }

        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            dirty |= Data.ints.Remove(key) | Data.strings.Remove(key);
        }

        public static void DeleteAll()
        {
            Data.ints.Clear();
            Data.strings.Clear();
            dirty = true;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
            dirty = true;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value;
            dirty = true;
        }
    }

    public static class Resources
    {
        /// <summary>A prefab registered with Engine.RegisterPrefab, else a TextAsset from
        /// Resources/&lt;path&gt;.xml|.txt|.json next to the program, else null.</summary>
        public static Object Load(string path)
        {
            Object prefab;
            if (Engine.prefabs.TryGetValue(path, out prefab) && !Object.IsNull(prefab)) return prefab;
            foreach (string ext in new[] { ".xml", ".txt", ".json" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;

        internal TextAsset(string name, string text)
        {
            this.name = name;
            content = text;
        }

        public string text { get { return content; } }
    }
}
