// Stand-ins for Unity's assets: textures, materials, shaders, meshes, sound clips and asset
// bundles. They hold their properties and draw or play nothing. An asset bundle of the stand-in is
// UTF-8 text with one asset name a line; each name gives a blank Texture2D of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, RGBA4444 = 13 }

    public enum TextureWrapMode { Repeat, Clamp }

    /// <summary>A texture holds its size; LoadImage reads the size of a PNG or JPEG, EncodeToPNG writes a blank PNG of that size.</summary>
    public partial class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        public TextureWrapMode wrapMode { get; set; }

        /// <summary>
        /// Unity decodes the pixels and may change the format. This stub takes only the width and
        /// height from the header, and the format stays as it was.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ImageSize.Read(data, out w, out h)) return false;
            width = w;
            height = h;
            return true;
        }

        /// <summary>
        /// The pixels are always zero, whatever was loaded, and a width or height of 0 is encoded
        /// as 1.
        /// </summary>
        public byte[] EncodeToPNG() { return ImageSize.BlankPng(Math.Max(width, 1), Math.Max(height, 1)); }
    }

    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public partial class Shader : Object
    {
        private static readonly HashSet<string> keywords = new HashSet<string>();

        /// <summary>
        /// Unity gives null for an unknown shader name; this stub gives a new Shader of any name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }

        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }

    public partial class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material() { }

        public Material(Shader shader) { this.shader = shader; }

        /// <summary>
        /// mainTexture is kept outside properties, so it is not copied and the copy's mainTexture
        /// is null; Unity copies it.
        /// </summary>
        public Material(Material source)
        {
            shader = source.shader;
            foreach (KeyValuePair<string, object> p in source.properties) properties[p.Key] = p.Value;
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Texture mainTexture { get; set; }

        public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }

        public Color GetColor(string propertyName)
        {
            object v;
            return properties.TryGetValue(propertyName, out v) ? (Color)v : Color.white;
        }

        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }

        public void SetVector(string propertyName, Vector4 value) { properties[propertyName] = value; }
    }

    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Vector3[] normals { get; set; } = new Vector3[0];

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                var min = new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z));
                var max = new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z));
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public partial class Font : Object
    {
    }

    public partial class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed partial class AssetBundle : Object
    {
        private string[] assetNames = new string[0];

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            string text = Encoding.UTF8.GetString(binary);
            return new AssetBundle
            {
                assetNames = text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray()
            };
        }

        public Object[] LoadAllAssets()
        {
            return assetNames.Select(n => (Object)new Texture2D { name = n }).ToArray();
        }

        /// <summary>
        /// Does nothing; Unity unloads the bundle and, with true, the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

namespace UnityEngine
{
    /// <summary>Reads the size from PNG and JPEG headers, and writes blank PNG files.</summary>
    internal static class ImageSize
    {
        private static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | d[at + i];
            return v;
        }

        internal static bool Read(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = BigEndian(d, 16, 4);
                height = BigEndian(d, 20, 4);
                return true;
            }
            if (d[0] != 0xFF || d[1] != 0xD8) return false;
            int at = 2;
            while (at + 9 < d.Length && d[at] == 0xFF)
            {
                byte marker = d[at + 1];
                int length = BigEndian(d, at + 2, 2);
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = BigEndian(d, at + 5, 2);
                    width = BigEndian(d, at + 7, 2);
                    return true;
                }
                at += 2 + length;
            }
            return false;
        }

        internal static byte[] BlankPng(int width, int height)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                raw.Write(new byte[width * 4], 0, width * 4);
            }
            byte[] pixels = raw.ToArray();
            var z = new MemoryStream();
            z.WriteByte(0x78);
            z.WriteByte(0x9C);
            using (var deflate = new DeflateStream(z, CompressionMode.Compress, true)) deflate.Write(pixels, 0, pixels.Length);
            uint a = 1, b = 0;
            foreach (byte p in pixels)
            {
                a = (a + p) % 65521;
                b = (b + a) % 65521;
            }
            WriteInt(z, (int)((b << 16) | a));
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteInt(header, width);
            WriteInt(header, height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(Stream s, int v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            WriteInt(s, data.Length);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in typeBytes.Concat(data))
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(s, (int)~crc);
        }
    }
}
