/*
 * Holds the shared resource caches: a lazily created singleton with audio and texture
 * dictionaries, GameObject dictionaries and a lazily loaded base character prefab. The dictionary
 * subclasses add lookups that return null instead of throwing, and they load missing assets into
 * the cache when asked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ResInstance
{
    public ResInstance()
    {

    }
    private static ResInstance _instance=null;
    /// <summary>
    /// Created on first access; every later access returns the same object.
    /// </summary>
    public static ResInstance instance {
        get {
            if (_instance == null )
            {
                 _instance = new ResInstance();
            }
            return _instance;
        }
    }  

    public AudioDict audios = new AudioDict();

    public TextureDict permTextureDict = new TextureDict();
    public TextureDict textureDict = new TextureDict();
    public ResDict cacheResBattleUI = new ResDict();
    public ResDict battleDialogueRole;

    private GameObject _baseCarator;
    public GameObject baseCharator {
        get {
            // If the prefab load returns null, nothing is cached, and the next access tries
            // loading again.
            if (_baseCarator!=null) {
                return _baseCarator;
            }
            _baseCarator=GameTool.LoadPrefabByPath("GamePrefab/Charactor/charactor");
            return _baseCarator;
        }
    }

    public CacheComplexRes cacheResMyRole;
    public ResDict cacheResCommon;
    public ResDict _dollHouse;
     
   
    
}

public class AudioDict : Dictionary<String,AudioClip>
{
    /// <summary>
    /// Hides the base getter so that a missing key yields null instead of KeyNotFoundException.
    /// Writes go through base[key].
    /// </summary>
    public AudioClip this[String key]
    {
        get
        {
            AudioClip ret = null;
            TryGetValue(key, out ret);
            return ret;
        }
    }

    float[] sample;
    public void PlayAudio(string key, Action<AudioClip> howToPlay)
    {
        // A cached clip is played at once. Otherwise the clip is loaded from "Audio/" + key, and
        // howToPlay is called from the load callback, even with null.
        AudioClip aClip = this[key];
        if (aClip != null)
        {
            howToPlay(aClip);
        }
        else
        {
            Action<AudioClip> callback = (aac) =>
            {
                // Keys containing "GUIDE" are played but never kept in the cache.
                if (aac != null && !key.Contains("GUIDE"))
                {
                    base[key] = aac;
                }
                howToPlay(aac);

            };
            GameTool.LoadAudioInRes("Audio/" + key, callback);

        }
    }

    public void ResRelease()
    {

    }

}



public class TextureDict:Dictionary<String,Texture2D>
{
    /// <summary>
    /// On a miss, the getter loads the texture synchronously and caches it only if the load
    /// succeeded, so a failed key is retried on every read.
    /// </summary>
    public Texture2D this[String key]
    {
        get
        {
            Texture2D ret = null;
            TryGetValue(key, out ret);
            if (ret == null)
            {
                ret = GameTool.LoadTextture2D(key);
                if (ret != null)
                {
                    this[key] = ret;
                }
            }
            return ret;
        }
        set { base[key] = value; }
    }

    /// <summary>
    /// Unlike the indexer, this never loads; a missing key returns null.
    /// </summary>
    public Texture2D GetInCache(string key)
    {
        Texture2D ret = null;
        TryGetValue(key, out ret);
        return ret;
    }

    /// <summary>
    /// Loads through DbUtil with a callback, caching only non-null results.
    /// </summary>
    public void LoadTexture(string key)
    {
        Action<Texture2D> callback = (t2d) =>
            {
                if (t2d != null)
                {
                    this[key] = t2d;
                }
            };
        DbUtil.LoadResourceTexture(key, callback);
    }

    public void SaveTexture(string key,Texture2D t2d)
    {
        this[key] = t2d;
    }

    /// <summary>
    /// Returns the cached texture without invoking callback. On a miss, it returns whatever
    /// DbUtil.LoadResourceTexture returns and calls callback when the load completes. Head icons
    /// and battle dialogue textures are handed to the callback but not cached.
    /// </summary>
    public Texture2D TryLoadOutside(string key, Action<Texture2D> callback)
    {
        Texture2D ret = null;
        TryGetValue(key, out ret);
        if (ret == null)
        {
            Action<Texture2D> cb1 = (t2d) =>
                {
                    if (t2d != null&&key!=null&&!key.Contains("Icos/HeadIco")&&!key.Contains("Icos/BattleDialogue"))
                    {
                        this[key] = t2d;
                    }
                    if (callback != null)
                    {
                        callback(t2d);
                    }
                };
            ret = DbUtil.LoadResourceTexture(key, cb1);

        }
        return ret;
    }
}

//资源词典
public class ResDict : Dictionary<String, GameObject>
{
    public virtual bool HasKey(string s)
    {
        GameObject ret = null;
        return TryGetValue(s, out ret);
    }

    /// <summary>
    /// Existing keys are overwritten by the incoming values.
    /// </summary>
    public void CopyFrom(Dictionary<String, GameObject> dict)
    {
        foreach (KeyValuePair<String, GameObject> i in dict)
        {
            this[i.Key] = i.Value;
        }
    }

    public string ToS()
    {
        // Gives the count, then one key per line; for example, keys "a" and "b" give "2\na\nb\n".
        string ret = Count +"\n";
        foreach (KeyValuePair<string, GameObject> i in this)
        {
            ret += i.Key + "\n";
        }
        return ret;
    }
}
