/*
 * Spawns a ball's dust, hit and blast particle effects. Each effect template is loaded from
 * resources on first use, then instantiated, deactivated and kept in a static field shared by
 * every instance. Each spawn goes through the inherited CreateEffAt, which may return null. Hit
 * particles take the ball's current color at 0.8 alpha. Blast particles take the given color,
 * except children named "Dust", which get half-transparent white. Dispose destroys the cached
 * templates and clears the fields, so the next call reloads them.
 */
using System;
using UnityEngine;

public class BallEffectCom : EffectCom
{
    public static string DUST_EFF_NAME = "DustEff";
    public static string HIT_EFF_NAME = "HitEff";
    public static string BLAST_EFF_NAME = "BlastEff";
    public static GameObject hitPrefab;
    public static GameObject dustPrefab;
    public static GameObject blastPrefab;

    public BallEffectCom()
    { }

    public void CreateDustEff(Vector3 p, Transform t)
    {
        // The cached template is an inactive scene copy, not the resource asset itself.
        if (dustPrefab == null)
        {
            GameObject gObj = GameObject.Instantiate<GameObject>(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, DUST_EFF_NAME));
            gObj.name = DUST_EFF_NAME;
            gObj.SetActive(false);
            dustPrefab = gObj;
        }
        CreateEffAt(dustPrefab, t, p, Vector3.zero, DUST_EFF_NAME);
    }

    public void CreateHitEff(Vector3 p, Transform t, Vector3 rot, Color color)
    {
        if (hitPrefab == null)
        {
            GameObject gObj = GameObject.Instantiate<GameObject>(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, HIT_EFF_NAME));
            gObj.name = HIT_EFF_NAME;
            gObj.SetActive(false);
            hitPrefab = gObj;
        }
        Transform tr = CreateEffAt(hitPrefab, t, p, rot, HIT_EFF_NAME, 0.8f);
        // Without a spawned transform there is nothing to tint.
        if (tr == null) return;
        ParticleSystem particle = tr.gameObject.GetComponent<ParticleSystem>();
        ParticleSystem.MainModule main = particle.main;
        main.startColor = new Color(color.r, color.g, color.b, 0.8f); ;
    }

    public void CreateBlastEff(Vector3 p, Transform t, Vector3 scale, Color color)
    {
        if (blastPrefab == null)
        {
            GameObject gObj = GameObject.Instantiate<GameObject>(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, BLAST_EFF_NAME));
            gObj.name = BLAST_EFF_NAME;
            gObj.SetActive(false);
            blastPrefab = gObj;
        }
        Transform tr = CreateEffAt(blastPrefab, t, p, Vector3.zero, BLAST_EFF_NAME);
        if (tr == null) return;
        tr.localScale = scale;
        // Walks the whole effect hierarchy so every child particle system gets the color, not just
        // the root.
        tr.gameObject.IterateGameObject((GameObject g) =>
        {
            ParticleSystem particle = g.GetComponent<ParticleSystem>();
            if (particle != null)
            {
                ParticleSystem.MainModule main = particle.main;
                main.startColor = color;
                // Dust children are tinted first and then overwritten with semi-transparent white.
                if(g.name.Equals("Dust"))
                    main.startColor = new Color(1, 1, 1, 0.5f);
            }
        });
    }

    /// <summary>
    /// Declared with new, so it hides EffectCom's Dispose; it must be called through BallEffectCom
    /// to release these templates.
    /// </summary>
    public static new void Dispose()
    {
        GameObject.Destroy(hitPrefab);
        GameObject.Destroy(dustPrefab);
        GameObject.Destroy(blastPrefab);
        hitPrefab = null;
        dustPrefab = null;
        blastPrefab = null;
    }
}
