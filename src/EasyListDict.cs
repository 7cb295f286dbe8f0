using System;
using System.Collections.Generic;

//This dictionary will return null, when get a unit which key not exist and No exception
public class EasyListDict<T, V> : Dictionary<T, V> where V : System.Collections.IList
{
    /// <summary>
    /// Factory for the list created on first access through Get.
    /// </summary>
    private Func<V> dft;
    public EasyListDict(Func<V> dft) {
        this.dft = dft;
    }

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

    /// <summary>
    /// Creates and stores a list for a missing or null key, so the result is never null as long as
    /// dft never returns null.
    /// </summary>
    public V Get(T key){
        V rel = default(V);
        TryGetValue(key, out rel);
        if (rel == null) {
            rel = dft();
            this[key] = rel;
        }
        return rel;
    }
}
