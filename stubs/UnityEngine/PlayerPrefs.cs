// Stand-in for UnityEngine.PlayerPrefs (Unity is not here; plain C#): the keys live in memory and
// Save writes them to a JSON file (FilePath, not Unity's API; default "playerprefs.json" in the
// current directory), so a second start resumes from it. Strings only (all the game keeps).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string s_FilePath = "playerprefs.json";
        private static Dictionary<string, string> s_Values;
        private static bool s_Changed;

        /// <summary>Stand-in: the JSON file; setting it reloads the keys from that file (none if it is missing).</summary>
        public static string FilePath
        {
            get { return s_FilePath; }
            set
            {
                s_FilePath = value;
                Load();
            }
        }

        public static string GetString(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            s_Changed = true;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            s_Changed = true;
        }

        /// <summary>Writes every key to FilePath (creating its folder if needed).</summary>
        public static void Save()
        {
            string path = Path.GetFullPath(s_FilePath);
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string temp = path + ".tmp";
            using (FileStream stream = File.Create(temp))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, string> pair in Values)
                {
                    writer.WriteString(pair.Key, pair.Value);
                }
                writer.WriteEndObject();
            }
            File.Move(temp, path, true);
            s_Changed = false;
        }

        internal static void SaveIfChanged()
        {
            if (s_Changed)
            {
                Save();
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    Load();
                }
                return s_Values;
            }
        }

        private static void Load()
        {
            s_Values = new Dictionary<string, string>(StringComparer.Ordinal);
            s_Changed = false;
            string path = Path.GetFullPath(s_FilePath);
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty property in document.RootElement.EnumerateObject())
                    {
                        if (property.Value.ValueKind == JsonValueKind.String)
                        {
                            s_Values[property.Name] = property.Value.GetString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
        }
    }
}
