// Stand-in for UnityEngine.PlayerPrefs (Unity is not here; plain C#): the keys live in memory and
// Save writes them to a JSON file (FilePath, not Unity's API; default "playerprefs.json" in the
// current directory), so a second start resumes from it. Strings, ints and floats as in Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string s_FilePath = "playerprefs.json";
        private static Dictionary<string, object> s_Values;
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
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        /// <summary>A whole-number float read back from the file counts as a float too.</summary>
        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            if (!Values.TryGetValue(key, out value))
            {
                return defaultValue;
            }
            if (value is float)
            {
                return (float)value;
            }
            return value is int ? (int)value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                s_Changed = true;
            }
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
                foreach (KeyValuePair<string, object> pair in Values)
                {
                    if (pair.Value is int)
                    {
                        writer.WriteNumber(pair.Key, (int)pair.Value);
                    }
                    else if (pair.Value is float)
                    {
                        float f = (float)pair.Value;
                        if (float.IsNaN(f) || float.IsInfinity(f))
                        {
                            writer.WriteNumber(pair.Key, 0);
                            continue;
                        }
                        // Always with a decimal point, so it reads back as a float.
                        string text = f.ToString("R", CultureInfo.InvariantCulture);
                        if (text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0)
                        {
                            text += ".0";
                        }
                        writer.WritePropertyName(pair.Key);
                        writer.WriteRawValue(text);
                    }
                    else
                    {
                        writer.WriteString(pair.Key, (string)pair.Value);
                    }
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

        private static Dictionary<string, object> Values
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

        private static void Set(string key, object value)
        {
            Values[key] = value;
            s_Changed = true;
        }

        private static void Load()
        {
            s_Values = new Dictionary<string, object>(StringComparer.Ordinal);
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
                        JsonElement value = property.Value;
                        if (value.ValueKind == JsonValueKind.String)
                        {
                            s_Values[property.Name] = value.GetString();
                        }
                        else if (value.ValueKind == JsonValueKind.Number)
                        {
                            string raw = value.GetRawText();
                            int i;
                            if (raw.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 && value.TryGetInt32(out i))
                            {
                                s_Values[property.Name] = i;
                            }
                            else
                            {
                                s_Values[property.Name] = (float)value.GetDouble();
                            }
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
