/*
 * Two-level map from T1 and then T2 to T3. Its indexer adds an empty inner dictionary on first
 * read, so d[a][b] = c needs no setup, while ContainsKey(a, b) checks without adding.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> v;

            TryGetValue(key, out v);
            return v;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> v;
        TryGetValue(key1, out v);
        return v != null && v.ContainsKey(key2);
    }
}
