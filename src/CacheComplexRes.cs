/*
 * Caches loaded prefabs by name in layered dictionaries. young is the working set and is refilled
 * from perm whenever it is empty; youngPre is a fallback that is copied into young on lookup; perm
 * holds the longer-lived entries. Groups from loading a whole path are kept apart in
 * youngContainer and permContainer. The static helpers fill a caller's ResDict: they check the
 * shared cache on ResInstance first, load only on a miss, and record each load in
 * FxsLoader.LoadCountFlag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CacheComplexRes
{
    /// <summary>
    /// 启用 young allocator
    /// </summary>
    bool youngPointer = false;

    ResDict young = new ResDict();
    ResDict youngPre = new ResDict();
    ResDict perm = new ResDict();

    Dictionary<string, GameObjectContainer> permContainer = new Dictionary<string, GameObjectContainer>();
    Dictionary<string, GameObjectContainer> youngContainer = new Dictionary<string, GameObjectContainer>();

    /// <summary>
    /// Perm entries are written after young ones, so on a shared key the perm object wins.
    /// </summary>
    public void CopyAllTo(ResDict dict)
    {
        foreach (KeyValuePair<string, GameObject> d in Young)
        {
            dict[d.Key] = d.Value;
        }

        foreach (KeyValuePair<string, GameObject> p in perm)
        {
            dict[p.Key] = p.Value;
        }
    }

    public bool HasKey(string s)
    {
        // Reading Young may first copy all of perm into it if it is empty.
        bool haskey = this.Young.HasKey(s);
        if (!haskey)
        {
            haskey = this.YoungPre.HasKey(s);
            if (haskey)
            {
                // A youngPre hit is copied into young so that later indexer reads find it there.
                this.Young[s] = this.YoungPre[s];
            }
        }
        if (!haskey)
        {
            haskey = this.perm.HasKey(s);
        }

        return haskey;
    }

    public GameObject this[string s]
    {
        get
        {
            GameObject o = null;
            // Looks in young and then perm; youngPre is only consulted through HasKey.
            bool ro = Young.TryGetValue(s, out o);
            if (ro)
            {
                return o;
            }
            ro = perm.TryGetValue(s, out o);
            if (o != null)
            {
                return o;
            }

            Debug.LogError("Res Not Found: " + s);

            return null;
        }
    }

    public void ClearYoungContainer()
    {
        youngContainer.Clear();
    }

    public void ResetPermContainer()
    {
        // Copies every young group into perm, overwriting groups of the same name; the young
        // groups remain until ClearYoungContainer.
        foreach (KeyValuePair<string, GameObjectContainer> d in youngContainer)
        {
            permContainer[d.Key] = d.Value;
        }
    }

    public GameObjectContainer GetGroup(string s)
    {
        GameObjectContainer ret = null;

        bool ro = youngContainer.TryGetValue(s, out ret);
        if (ro)
        {
            return ret;
        }
        ro = permContainer.TryGetValue(s, out ret);
        if (ro)
        {
            return ret;
        }
        // A miss returns a new empty container instead of null. Its gos has length 0, which
        // callers read as the sign that loading is needed.
        return new GameObjectContainer();
    }

    public void SetGroup(string s, GameObjectContainer goc)
    {
        youngContainer[s] = goc;
    }

    public ResDict Perm
    {
        get
        {
            return perm;
        }
        set
        {
            Debug.Log("SettingPerm:" + value.Count);
            perm = value;
        }
    }

    public ResDict Young
    {
        get
        {
            // An empty young is refilled from perm on first access, so after a clear it starts as
            // a copy of the perm entries.
            if (young.Count == 0)
            {
                foreach (KeyValuePair<string, GameObject> p in this.Perm)
                {
                    young[p.Key] = p.Value;
                }
            }
            return young;
        }
    }

    private ResDict YoungPre
    {
        get
        {
            return youngPre;
        }
    }

    /// <summary>
    /// 先在缓存中查找，找不
    /// 到再调用Load
    /// </summary>
    public static void LoadAndCheckCache(ResDict dict, string prefix, string key)
    {
        // Does nothing when the caller's dict already has the key; otherwise the shared cache is
        // created on first use.
        if (!dict.HasKey(key))
        {
            if (ResInstance.instance.cacheResMyRole == null)
            {
                ResInstance.instance.cacheResMyRole = new CacheComplexRes();
            }
            if (ResInstance.instance.cacheResMyRole.HasKey(key))
            {
                dict[key] = ResInstance.instance.cacheResMyRole[key];
            }
            else
            {
                // A miss loads the object from prefix + key but caches it under the key alone, so
                // prefix P and key K loads P+K and stores it under K.
                FxsLoader.LoadCountFlag.Add(prefix + key);
                GameObject o = UIManager.instance.Load(prefix + key);
                ResInstance.instance.cacheResMyRole.Young[key] = o;
                dict[key] = o;
            }
        }
    }


    public static void LoadAllAndCheckCache(ResDict dict, string prefix, string key)
    {
        System.DateTime bf = System.DateTime.Now;

        // An empty key returns at once, before the timing log.
        if (key == string.Empty)
        {
            return;
        }
        if (!dict.HasKey(key))
        {
            if (ResInstance.instance.cacheResMyRole == null)
            {
                ResInstance.instance.cacheResMyRole = new CacheComplexRes();
            }


            // Groups are keyed by the full path, prefix + key.
            GameObject[] gos = ResInstance.instance.cacheResMyRole.GetGroup(prefix + key).gos;
            if (gos.Length == 0)
            {
                Log.i("LoadingPrefab:" + prefix + key);
                FxsLoader.LoadCountFlag.Add("ALL => " + prefix + key);
                gos = ABHleper.ResLoadAll(prefix + key);
                // In develope mode the Resources result replaces the asset-bundle result.
                if (Global.isDevelopeMode == true)
                {
                    gos = Resources.LoadAll<GameObject>(prefix + key);
                }

                // The result is cached even when empty. Because an empty group reads as a miss,
                // such a path is loaded again on the next call.
                GameObjectContainer goc = new GameObjectContainer();
                goc.gos = gos;
                ResInstance.instance.cacheResMyRole.SetGroup(prefix + key, goc);
            }

            foreach (GameObject go in gos)
            {
                // Each object is stored under its trimmed name in both the shared young set and
                // dict.
                string n = go.name.Trim();
                ResInstance.instance.cacheResMyRole.Young[n] = go;
                dict[n] = go;
            }

            if (gos.Length > 0)
            {
                // The key itself maps to the first loaded object.
                dict[key] = gos[0];
            }
        }

        Log.i("load name directory " + key + " finished in " + (System.DateTime.Now - bf).TotalMilliseconds + " ms");
    }

}

public class GameObjectContainer
{
    public GameObject[] gos = new GameObject[0];

    /// <summary>
    /// Keys are trimmed object names, matching LoadAllAndCheckCache.
    /// </summary>
    public void CopyTo(ResDict dict)
    {
        foreach (GameObject go in gos)
        {
            dict[go.name.Trim()] = go;
        }
    }
}
