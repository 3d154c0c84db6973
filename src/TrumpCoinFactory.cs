/*
 * Spawns gold coins through a PathologicalGames PoolManager pool named after the coin prefab. The
 * constructor instantiates a hidden copy of the prefab to serve as the pool template. The first
 * Create builds the pool from that template, and later calls reuse it. Each coin is placed under
 * tParent at a local position with a starting velocity, and UnSpawn returns it to the pool.
 */
using UnityEngine;
using PathologicalGames;
using System;

public class TrumpCoinFactory
{
    public GameObject coinPrefab;
    public const string COIN_PREFAB_NAME = "trump_coin";

    public Transform tParent;

    public TrumpCoinFactory(Transform p)
    {
        tParent = p;
        // The template is a disabled copy in the scene, not the resource asset itself, so Dispose
        // can destroy it.
        coinPrefab = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, COIN_PREFAB_NAME));
        coinPrefab.name = COIN_PREFAB_NAME;
        coinPrefab.SetActive(false);
    }

    public Transform Create(Vector3 pos, Vector3 velocity, Action<int> reciveGoldCb)
    {
        Transform lTrans = null;
        // Both branches spawn and set up the coin the same way; the first branch also creates the
        // pool and its prefab pool.
        if (!PoolManager.Pools.ContainsKey(COIN_PREFAB_NAME))
        {
            var lPool = PoolManager.Pools.Create(COIN_PREFAB_NAME);
            lPool.CreatePrefabPool(new PrefabPool(coinPrefab.transform));
            lTrans = lPool.Spawn(COIN_PREFAB_NAME);
            lTrans.SetParent(tParent);
            // The scale is reset because the coin has just been reparented under tParent.
            lTrans.localScale = Vector3.one;
            lTrans.name = COIN_PREFAB_NAME;
            lTrans.localPosition = pos;
            lTrans.gameObject.SetActive(true);
        }
        else
        {
            lTrans = PoolManager.Pools[COIN_PREFAB_NAME].Spawn(COIN_PREFAB_NAME);
            lTrans.SetParent(tParent);
            lTrans.localScale = Vector3.one;
            GameObject lGo = lTrans.gameObject;
            lGo.name = COIN_PREFAB_NAME;
            lGo.transform.localPosition = pos;
            lGo.SetActive(true);
        }
        // Velocity is set on every spawn because pooled coins are reused; a reused coin's body
        // already took the old one when the pool enabled it.
        TrumpCoinCom lCoin = lTrans.gameObject.GetMissingComponent<TrumpCoinCom>();
        lCoin.velocity = velocity;
        // The rigidbody is optional; without one, only the component's own velocity field is set.
        if (lCoin.rig != null) lCoin.rig.velocity = velocity;
        return lTrans;
    }

    public static void UnSpawn(Transform t)
    {
        // Despawns only if the pool reports this transform as spawned, so a repeated UnSpawn of
        // the same coin does nothing.
        if (PoolManager.Pools[COIN_PREFAB_NAME].IsSpawned(t))
        {
            PoolManager.Pools[COIN_PREFAB_NAME].Despawn(t);

        }
    }

    /// <summary>
    /// Destroys the whole pool and the template. The next Create rebuilds the pool.
    /// </summary>
    public void Dispose()
    {
        if (PoolManager.Pools.ContainsKey(COIN_PREFAB_NAME))
        {
            PoolManager.Pools.Destroy(COIN_PREFAB_NAME);
        }
        GameObject.Destroy(coinPrefab);
    }
}
