// Stand-ins for Unity's assets: textures, materials, shaders, meshes, sound clips and asset
// bundles. They hold their properties and draw or play nothing. An asset bundle of the stand-in is
// UTF-8 text with one asset name a line; each name gives a blank Texture2D of that name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
    }

    public class Shader : Object
    {
        private static readonly HashSet<string> keywords = new HashSet<string>();

        public static Shader Find(string name) { return new Shader { name = name }; }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }

        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material() { }

        public Material(Shader shader) { this.shader = shader; }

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
    }

    public class Mesh : Object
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

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AssetBundle : Object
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

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
