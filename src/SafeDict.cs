using System.Collections.Generic;

//This dictionary will return null, when get a unit which key not exist and No exception
public class SafeDict<T, V> : Dictionary<T, V>
{
    /// <summary>
    /// A missing key gives default(V) instead of throwing.
    /// </summary>
    public new V this[T key]
    {
        get
        {
            V rel = default(V);
            TryGetValue(key, out rel);
            return rel;
        }
        set
        {
            base[key] = value;
        }
    }
}
