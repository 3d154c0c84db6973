using System.Collections.Generic;

public static class RandomUtils
{
    /// <summary>
    /// Picks a key with probability weight / total weight; keys with zero or negative weight are
    /// never picked. Returns null for an empty or weightless dictionary.
    /// </summary>
    public static object GetRand(Dictionary<object, float> weights)
    {
        float total = 0;
        object last = null;
        foreach (var kv in weights)
        {
            if (kv.Value <= 0) continue;
            total += kv.Value;
            last = kv.Key;
        }
        float r = UnityEngine.Random.Range(0f, total);
        foreach (var kv in weights)
        {
            if (kv.Value <= 0) continue;
            if (r < kv.Value)
                return kv.Key;
            r -= kv.Value;
        }
        return last;
    }
}
