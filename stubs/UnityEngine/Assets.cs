// Stand-in for UnityEngine's asset types and Resources (Unity is not here; plain C#, no rendering):
// TextAsset, Texture / Texture2D / RenderTexture (just a size), Sprite, and Resources.LoadAll /
// Load reading files under "Resources" beside the running program (a PNG's size comes from its
// IHDR header; no pixels are read).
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

        public override string ToString() { return m_Text; }
    }

    public class Texture : Object
    {
        private int m_Width;
        private int m_Height;

        protected Texture(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
            this.depth = depth;
        }

        public int depth { get; set; }
    }

    public sealed class Sprite : Object
    {
        private readonly Texture2D m_Texture;
        private readonly Rect m_Rect;

        public Sprite(string name, Texture2D texture)
        {
            this.name = name;
            m_Texture = texture;
            m_Rect = texture == null ? new Rect() : new Rect(0f, 0f, texture.width, texture.height);
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>(StringComparer.Ordinal);
        private static readonly string[] s_ImageExtensions = { ".png" };
        private static readonly string[] s_TextExtensions = { ".txt", ".json", ".xml", ".csv", ".bytes", ".html", ".htm", ".yaml" };

        /// <summary>The folder that Resources paths are relative to: Resources beside the running program.</summary>
        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>
        /// Every asset of the type in the folder (and its subfolders), sorted by path: a Sprite,
        /// Texture2D or RenderTexture per .png (name = file name without extension), a TextAsset per
        /// text file. The same file gives the same object on every call.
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

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(Root, path ?? "");
            List<Object> result = new List<Object>();
            if (!Directory.Exists(folder))
            {
                return result.ToArray();
            }
            string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                Object asset = LoadFile(systemTypeInstance, file);
                if (asset != null)
                {
                    result.Add(asset);
                }
            }
            return result.ToArray();
        }

        /// <summary>The asset at the path (without extension), or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string basePath = Path.Combine(Root, path ?? "");
            string folder = Path.GetDirectoryName(basePath);
            if (folder == null || !Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder, Path.GetFileName(basePath) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                Object asset = LoadFile(systemTypeInstance, file);
                if (asset != null)
                {
                    return asset;
                }
            }
            return null;
        }

        private static Object LoadFile(Type type, string file)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            bool image = Array.IndexOf(s_ImageExtensions, extension) >= 0;
            bool text = Array.IndexOf(s_TextExtensions, extension) >= 0;
            Type made;
            if (image && type == typeof(Sprite))
            {
                made = typeof(Sprite);
            }
            else if (image && (type == typeof(Texture2D) || type == typeof(Texture)))
            {
                made = typeof(Texture2D);
            }
            else if (image && type == typeof(RenderTexture))
            {
                made = typeof(RenderTexture);
            }
            else if (text && type == typeof(TextAsset))
            {
                made = typeof(TextAsset);
            }
            else
            {
                return null;
            }

            string key = made.Name + "|" + Path.GetFullPath(file);
            Object asset;
            if (s_Loaded.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            if (made == typeof(TextAsset))
            {
                asset = new TextAsset(File.ReadAllText(file));
            }
            else
            {
                int width, height;
                ReadPngSize(file, out width, out height);
                if (made == typeof(Sprite))
                {
                    asset = new Sprite(name, new Texture2D(width, height) { name = name });
                }
                else if (made == typeof(Texture2D))
                {
                    asset = new Texture2D(width, height);
                }
                else
                {
                    asset = new RenderTexture(width, height, 0);
                }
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
