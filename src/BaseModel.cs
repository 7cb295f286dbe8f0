/*
 * Typed key-value store for a controller: five dictionaries, one per value type, each keyed by
 * name. Setters insert or overwrite. Getters return a default for a missing key: false, 0, 0,
 * string.Empty or null. Each type has its own keys, so the same name can hold both a bool and an
 * int. GetValue reads a public field by reflection instead of using the dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class BaseModel
{
    Dictionary<string, bool> boolDic = new Dictionary<string, bool>();
    Dictionary<string, int> intDic = new Dictionary<string, int>();
    Dictionary<string, float> floatDic = new Dictionary<string, float>();
    Dictionary<string, string> stringDic = new Dictionary<string, string>();
    Dictionary<string, object> objectDic = new Dictionary<string, object>();

    /// <summary>
    /// BaseModel's own fields are private, so GetField only finds public instance fields that a
    /// subclass declares. For an unknown name GetField returns null, and the next line then throws
    /// NullReferenceException.
    /// </summary>
    public object GetValue(string name)
    {
       FieldInfo info = GetType().GetField(name);
       return info.GetValue(this);
    }

    /// <summary>
    /// Adds the key the first time and overwrites it later. A null name makes the dictionary throw
    /// ArgumentNullException.
    /// </summary>
    public void SetBool(string name,bool value)
    {
        if (boolDic.ContainsKey(name))
        {
            boolDic[name] = value;
        }
        else
        {
            boolDic.Add(name, value);
        }
    }

    public bool GetBool(string name)
    {
        if (boolDic.ContainsKey(name))
        {
           return boolDic[name];
        }
        return false;
    }

    public void SetFloat(string name, float value)
    {
        if (floatDic.ContainsKey(name))
        {
            floatDic[name] = value;
        }
        else
        {
            floatDic.Add(name, value);
        }
    }

    public float GetFloat(string name)
    {
        if (floatDic.ContainsKey(name))
        {
            return floatDic[name];
        }
        return 0;
    }

    public void SetInt(string name, int value)
    {
        if (intDic.ContainsKey(name))
        {
            intDic[name] = value;
        }
        else
        {
            intDic.Add(name, value);
        }
    }

    public int GetInt(string name)
    {
        if (intDic.ContainsKey(name))
        {
            return intDic[name];
        }
        return 0;
    }

    public void SetString(string name, string value)
    {
        if (stringDic.ContainsKey(name))
        {
            stringDic[name] = value;
        }
        else
        {
            stringDic.Add(name, value);
        }
    }

    /// <summary>
    /// A missing key and a stored empty string give the same result.
    /// </summary>
    public string GetString(string name)
    {
        if (stringDic.ContainsKey(name))
        {
            return stringDic[name];
        }
        return string.Empty;
    }

    public void SetObject(string name, object value)
    {
        if (objectDic.ContainsKey(name))
        {
            objectDic[name] = value;
        }
        else
        {
            objectDic.Add(name, value);
        }
    }

    /// <summary>
    /// A missing key and a stored null give the same result.
    /// </summary>
    public object GetObject(string name)
    {
        if (objectDic.ContainsKey(name))
        {
            return objectDic[name];
        }
        return null;
    }
}
