using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Asset bundles and scene changes. A resource path is first looked up as a downloaded bundle file
/// under Res/AssetBundles/ (cached once loaded); without one, callers fall back to Resources.
/// rfMilli, cbMilli and laMilli add up the milliseconds spent reading bundle files, creating
/// bundles and loading their assets.
/// </summary>
public static class ABHleper
{
    public static long rfMilli;
    public static long cbMilli;
    public static long laMilli;

    private static readonly Dictionary<string, Object[]> loaded = new Dictionary<string, Object[]>();

    private static string BundlePath(string path)
    {
        return XmlUtils.BasePath + "Res/AssetBundles/" + path;
    }

    private static Object[] LoadBundle(string path)
    {
        Object[] assets;
        if (loaded.TryGetValue(path, out assets))
        {
            return assets;
        }
        string file = BundlePath(path);
        if (!File.Exists(file))
        {
            return null;
        }
        Stopwatch watch = Stopwatch.StartNew();
        byte[] bytes = File.ReadAllBytes(file);
        rfMilli += watch.ElapsedMilliseconds;
        watch = Stopwatch.StartNew();
        AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(bytes);
        cbMilli += watch.ElapsedMilliseconds;
        watch = Stopwatch.StartNew();
        assets = bundle.LoadAllAssets();
        bundle.Unload(false);
        laMilli += watch.ElapsedMilliseconds;
        loaded[path] = assets;
        return assets;
    }

    /// <summary>The first asset of the bundle at this path, or null when there is no such bundle.</summary>
    public static Object ResLoad(string path)
    {
        Object[] assets = LoadBundle(path);
        return assets == null ? null : assets.FirstOrDefault();
    }

    /// <summary>The prefabs of the bundle at this path; none when there is no such bundle.</summary>
    public static GameObject[] ResLoadAll(string path)
    {
        Object[] assets = LoadBundle(path);
        return assets == null ? new GameObject[0] : assets.OfType<GameObject>().ToArray();
    }

    /// <summary>Forgets the loaded bundles.</summary>
    public static void Clear()
    {
        loaded.Clear();
    }

    public static void LoadLevel(string name)
    {
        Application.LoadLevel(name);
    }
}
