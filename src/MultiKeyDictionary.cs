/*
 * Two-level dictionary in which each outer key maps to an inner dictionary keyed by the second
 * key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2,T3>> 
{
    /// <summary>
    /// Reading an unknown key adds an empty inner dictionary instead of throwing.
    /// </summary>
    public Dictionary<T2, T3> this[T1 key]
    {
        get 
        {
            if (!this.ContainsKey(key)) this.Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> item;
            TryGetValue(key, out item);
            return item;
        }
    }

    /// <summary>
    /// Checks both levels without adding entries; a missing outer key gives false.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> item;
        TryGetValue(key1,out item);
        if (item == null) return false;

        return item.ContainsKey(key2);
    }
}
