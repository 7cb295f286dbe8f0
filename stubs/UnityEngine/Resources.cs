// Stand-in for UnityEngine.Resources. The game's prefabs, textures and sounds are not here: a load
// gives a blank placeholder named after the path's last part, the same one for the same path and
// type, with the parts the player's table gives the prefabs of its folder (Engine.PrefabFolders).
// A prefab placeholder is an object outside the scene; Instantiate copies it into the scene.
// A load that names no type finds the asset's type from a blank file the app ships in its
// Resources folder (Engine.ResourcesPath): an image is a texture, a sound a clip; without such a
// file it is a prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, ShippedType(path)); }

        private static Type ShippedType(string path)
        {
            string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? string.Empty);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            switch (file == null ? string.Empty : Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                case ".jpg":
                    return typeof(Texture2D);
                case ".mp3":
                case ".wav":
                case ".ogg":
                    return typeof(AudioClip);
                default:
                    return typeof(GameObject);
            }
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null) return asset;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                asset = new GameObject(name, false) { placeholder = true };
                Action<GameObject> parts;
                if (Engine.PrefabFolders.TryGetValue(path.Substring(0, Math.Max(path.LastIndexOf('/'), 0)), out parts)) parts((GameObject)asset);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            loaded[key] = asset;
            return asset;
        }

        /// <summary>All assets in a folder: the folder of a placeholder holds none.</summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
