using System;
using PathologicalGames;
using UnityEngine;

public static class UnityExtension
{
    /// <summary>
    /// Local position zero, rotation identity and scale one.
    /// </summary>
    public static void Reset(this GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Calls cb on go and then, depth first, on every descendant, inactive ones included.
    /// </summary>
    public static void IterateGameObject(this GameObject go, Action<GameObject> cb)
    {
        cb(go);
        Transform t = go.transform;
        Transform[] children = new Transform[t.childCount];
        for (int i = 0; i < children.Length; i++)
            children[i] = t.GetChild(i);
        foreach (Transform c in children)
            IterateGameObject(c.gameObject, cb);
    }

    public static void SetAllLayer(this GameObject go, int layer)
    {
        IterateGameObject(go, g => g.layer = layer);
    }

    /// <summary>
    /// After sec seconds of game time the object goes: a copy spawned by the pool named like it is
    /// despawned for reuse, anything else is destroyed.
    /// </summary>
    public static void AutoDestroy(this GameObject go, float sec)
    {
        SupportBehavior.inst.AddCbAfter(sec, () =>
        {
            if (go == null)
                return;
            if (PoolManager.Pools.ContainsKey(go.name) && PoolManager.Pools[go.name].IsSpawned(go.transform))
                PoolManager.Pools[go.name].Despawn(go.transform);
            else
                UnityEngine.Object.Destroy(go);
        });
    }

    public static T GetMissingComponent<T>(this GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        if (c == null)
            c = go.AddComponent<T>();
        return c;
    }

    public static float DistanceXY(this Vector3 a, Vector3 b)
    {
        return new Vector2(a.x - b.x, a.y - b.y).magnitude;
    }

    /// <summary>
    /// The point of the highest Ground on the given layer at pos's x and z, as a ray cast straight
    /// down from above would find it; with no such Ground, the plane y = 0.
    /// </summary>
    public static Vector3 GetGroundPos(Vector3 pos, int layer)
    {
        float y = 0;
        bool found = false;
        foreach (Ground g in UnityEngine.Object.FindObjectsOfType<Ground>())
        {
            if (g.gameObject.layer != layer) continue;
            float gy = g.GetYByPos(pos);
            if (!found || gy > y) y = gy;
            found = true;
        }
        return new Vector3(pos.x, y, pos.z);
    }
}
