// Stand-in for UnityEngine's asset types and Resources (Unity is not here; plain C#, no rendering):
// TextAsset, Texture2D (just a size), RenderTexture, Sprite, and Resources.LoadAll reading the PNG
// files under "Resources" beside the running program (a PNG's size comes from its IHDR header; no
// pixels are read).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text ?? "";
        }

        public string text { get { return m_Text; } }
    }

    public sealed class Texture2D : Object
    {
        private readonly int m_Width;
        private readonly int m_Height;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class RenderTexture : Object
    {
    }

    public sealed class Sprite : Object
    {
        private readonly Texture2D m_Texture;

        public Sprite(string name, Texture2D texture)
        {
            this.name = name;
            m_Texture = texture;
        }

        public Texture2D texture { get { return m_Texture; } }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>(StringComparer.Ordinal);

        /// <summary>The folder that Resources paths are relative to: Resources beside the running program.</summary>
        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>
        /// Every asset of the type in the folder (and its subfolders), sorted by path: a Sprite or
        /// RenderTexture per .png (name = file name without extension); other types find nothing.
        /// The same file gives the same object on every call.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path ?? "");
            List<T> result = new List<T>();
            if (!Directory.Exists(folder))
            {
                return result.ToArray();
            }
            string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                T asset = LoadFile(typeof(T), file) as T;
                if (asset != null)
                {
                    result.Add(asset);
                }
            }
            return result.ToArray();
        }

        private static Object LoadFile(Type type, string file)
        {
            if (Path.GetExtension(file).ToLowerInvariant() != ".png" || (type != typeof(Sprite) && type != typeof(RenderTexture)))
            {
                return null;
            }

            string key = type.Name + "|" + Path.GetFullPath(file);
            Object asset;
            if (s_Loaded.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(Sprite))
            {
                int width, height;
                ReadPngSize(file, out width, out height);
                asset = new Sprite(name, new Texture2D(width, height) { name = name });
            }
            else
            {
                asset = new RenderTexture();
            }
            asset.name = name;
            s_Loaded[key] = asset;
            return asset;
        }

        // Width and height from the PNG header: 8-byte signature, then the IHDR chunk (big-endian).
        private static void ReadPngSize(string file, out int width, out int height)
        {
            width = 0;
            height = 0;
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file))
            {
                int read = 0;
                while (read < header.Length)
                {
                    int n = stream.Read(header, read, header.Length - read);
                    if (n <= 0)
                    {
                        break;
                    }
                    read += n;
                }
                if (read < header.Length || header[0] != 0x89 || header[1] != (byte)'P' || header[2] != (byte)'N' || header[3] != (byte)'G'
                    || header[12] != (byte)'I' || header[13] != (byte)'H' || header[14] != (byte)'D' || header[15] != (byte)'R')
                {
                    Debug.LogWarning("Resources: " + file + " is not a PNG file; its size is taken as 0 x 0.");
                    return;
                }
            }
            width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
            height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
        }
    }
}
