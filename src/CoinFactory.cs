/*
 * Spawns coins from one pooled prefab, either the world coin or the UI coin, chosen at
 * construction. CreateUI places a number of coins and returns them without setting any coin data.
 * CreateRewardBallCoin and Create split a gold total across a number of coins. For non-UI coins
 * they also give each coin its share, the receive callback, and an upward push or a random upward
 * velocity before showing it. The pool is created on the first spawn and named after the prefab,
 * and UnSpawn and Dispose find it by that name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// 用于生成所有金币（小块的也行）
/// </summary>
public class CoinFactory
{
    public const string COIN_PREFAB_NAME = "coin";
    public const string UI_COIN_PREFAB_NAME = "ui_coin";
    /// <summary>
    /// Serves as both the resource name and the pool name; it is set once from useInUI.
    /// </summary>
    public string coinPrefabName = string.Empty;

    public GameObject coinPrefab;
    public Transform tParent;//设置父节点

    bool useInUI;

    /// <summary>
    /// Incremented before each reseed of Random, so successive coins get different random values
    /// that repeat the same way from run to run.
    /// </summary>
    int seed = 0;

    /// <summary>
    /// Running total across all calls, appended to coin names so each spawned coin is named
    /// distinctly. UnSpawn finds the pool by the constant names, not by these names.
    /// </summary>
    int coinCount = 0;//金币总数


    public CoinFactory(Transform p, bool ui)
    {
        tParent = p;
        useInUI = ui;
        coinPrefabName = useInUI? UI_COIN_PREFAB_NAME : COIN_PREFAB_NAME;
        // An inactive instance serves as the pool's template, so pooled copies come from it rather
        // than from the raw asset.
        coinPrefab = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, coinPrefabName));
        coinPrefab.name = coinPrefabName;
        coinPrefab.SetActive(false);
    }

    /// <summary>
    /// Uses the parent exactly as given, with no fallback to tParent, and leaves coinCount and coin
    /// data untouched.
    /// </summary>
    public List<GameObject> CreateUI(Vector3 pos, Transform parent, int num)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < num; i++)
        {
            Transform t = null;

            //如果有pool就不创建新的
            if (!PoolManager.Pools.ContainsKey(coinPrefabName))
            {
                //创建pool
                SpawnPool bulletPool = PoolManager.Pools.Create(coinPrefabName);
                //创建prefab
                bulletPool.CreatePrefabPool(new PrefabPool(coinPrefab.transform));
                //生成
                t = bulletPool.Spawn(coinPrefabName);
                t.SetParent(parent);
                t.localScale = Vector3.one;
                t.name = coinPrefabName;
              
                t.position = pos;
                t.gameObject.SetActive(true);
            }
            else
            {
                t = PoolManager.Pools[coinPrefabName].Spawn(coinPrefabName);
                t.SetParent(parent);
                t.localScale = Vector3.one;
              

                GameObject g = t.gameObject;
                g.name = coinPrefabName;
                g.transform.position = pos;
                g.SetActive(true);
            }

            // Each returned coin is active and placed at pos in world space after parenting.
            list.Add(t.gameObject);
        }
        return list;
    }


    /// <summary>
    /// pop coins out of a reward ball
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="parent"></param>
    /// <param name="sumGold"></param>
    /// <param name="count"></param>
    public void CreateRewardBallCoin(Vector3 pos, Transform parent, int sumGold, int count, Action<int> reciveGoldCb)
    {
        // A null parent falls back to the transform given at construction.
        parent = parent ?? tParent;

        // Each coin gets an equal floor share. 10 gold over 3 coins gives 3 each, 9 in total. 2
        // gold over 5 coins gives 0, which the clamp raises to 1, 5 in total.
        int gold = (int)Mathf.FloorToInt((float)sumGold / (float)count);
        gold = Mathf.Clamp(gold, 1, 99999);
        for (int i = 0; i < count; i++)
        {
            coinCount += 1;
            Transform t = null;

            //如果有pool就不创建新的
            if (!PoolManager.Pools.ContainsKey(coinPrefabName))
            {
                //创建pool
                SpawnPool bulletPool = PoolManager.Pools.Create(coinPrefabName);
                //创建prefab
                bulletPool.CreatePrefabPool(new PrefabPool(coinPrefab.transform));
                //生成
                t = bulletPool.Spawn(coinPrefabName);
                t.SetParent(parent);
                t.localScale = Vector3.one;
                t.name = coinPrefabName + coinCount.ToString();
                t.position = pos;
                if (!useInUI)
                {
                    CoinCom coinCom = t.GetComponent<CoinCom>();

                    seed += 1;
                    UnityEngine.Random.InitState(seed);
                    Vector2 v = UnityEngine.Random.insideUnitCircle * 3;//在2维界面范围内获取一个随机点
                    // World coins here get a fixed upward force of 300 on their Rigidbody2D.
                    coinCom.rig.AddForce(new Vector2(0, 300));
                    coinCom.gold = gold;

                    coinCom.reciveGoldCb = reciveGoldCb; 
                    coinCom.ShowCoin();
                }
                t.gameObject.SetActive(true);
            }
            else
            {
                t = PoolManager.Pools[coinPrefabName].Spawn(coinPrefabName);
                t.SetParent(parent);
                t.localScale = Vector3.one;


                GameObject g = t.gameObject;
                g.name = coinPrefabName + coinCount.ToString();
                g.transform.position = pos;
                if (!useInUI)
                {
                    CoinCom coinCom = t.GetComponent<CoinCom>();

                    seed += 1;
                    UnityEngine.Random.InitState(seed);
                    Vector2 v = UnityEngine.Random.insideUnitCircle * 3;//在2维界面范围内获取一个随机点
                    coinCom.rig.AddForce(new Vector2(0, 300));
                    coinCom.gold = gold;

                    coinCom.reciveGoldCb = reciveGoldCb;
                    coinCom.ShowCoin();
                }
                g.SetActive(true);
            }
        }
    }



    /// <summary>
    /// reward some to the view
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="parent"></param>
    /// <param name="sumGold"></param>
    /// <param name="count"></param>
    public void Create(Vector3 pos, Transform parent, int sumGold, int count, Action<int> reciveGoldCb)
    {
        // A null parent falls back to the transform given at construction.
        parent = parent ?? tParent;

        // Same floor-and-clamp share as CreateRewardBallCoin, so the total paid can differ from
        // sumGold.
        int gold = (int)Mathf.FloorToInt((float)sumGold / (float)count);
        gold = Mathf.Clamp(gold, 1, 99999);
        for (int i = 0; i < count; i++)
        {
            coinCount += 1;
            Transform t = null;
            //如果有pool就不创建新的
            if (!PoolManager.Pools.ContainsKey(coinPrefabName))
            {
                //创建pool
                SpawnPool bulletPool = PoolManager.Pools.Create(coinPrefabName);
                //创建prefab
                bulletPool.CreatePrefabPool(new PrefabPool(coinPrefab.transform));
                //生成
                t = bulletPool.Spawn(coinPrefabName);
                t.SetParent(parent);
                t.localScale = Vector3.one;
                t.name = coinPrefabName + coinCount.ToString();

                t.position = pos;
                t.gameObject.SetActive(true);
                if (!useInUI)
                {
                    CoinCom coinCom = t.GetComponent<CoinCom>();
                    seed += 1;
                    UnityEngine.Random.InitState(seed);
                    Vector2 v = UnityEngine.Random.insideUnitCircle * 3;//在2维界面范围内获取一个随机点
                    // Negative y is folded to positive so the coin starts upward or sideways, with
                    // speed at most 3 since insideUnitCircle has radius 1.
                    v.y = v.y < 0 ? -v.y : v.y;
                    // Unlike CreateRewardBallCoin, motion here comes from a velocity value on
                    // CoinCom rather than from an applied force.
                    coinCom.velocity = v;
                    coinCom.gold = gold;

                    coinCom.reciveGoldCb = reciveGoldCb;
                    coinCom.ShowCoin();
                }
            }
            else
            {
                t = PoolManager.Pools[coinPrefabName].Spawn(coinPrefabName);
                t.SetParent(parent);
                t.localScale = Vector3.one;


                GameObject g = t.gameObject;
                g.name = coinPrefabName + coinCount.ToString();
                g.transform.position = pos;
                g.SetActive(true);
                if (!useInUI)
                {
                    CoinCom coinCom = t.GetComponent<CoinCom>();
                    seed += 1;
                    UnityEngine.Random.InitState(seed);
                    Vector2 v = UnityEngine.Random.insideUnitCircle * 3;//在2维界面范围内获取一个随机点
                    v.y = v.y < 0 ? -v.y : v.y;
                    coinCom.velocity = v;
                    coinCom.gold = gold;

                    coinCom.reciveGoldCb = reciveGoldCb;
                    coinCom.ShowCoin();
                }
            }
        }
    }


    public static void UnSpawn(Transform t ,bool isUI)
    {
        // isUI must match the kind of factory that spawned t, since the pool name comes from the
        // flag and not from t's suffixed name.
        if (PoolManager.Pools[isUI? UI_COIN_PREFAB_NAME : COIN_PREFAB_NAME].IsSpawned(t))
        {
            PoolManager.Pools[isUI? UI_COIN_PREFAB_NAME: COIN_PREFAB_NAME].Despawn(t);
        }
    }

    public void Dispose()
    {
        // Removes the pool before destroying the template it was built from.
        if (PoolManager.Pools.ContainsKey(coinPrefabName))
        {
            PoolManager.Pools.Destroy(coinPrefabName);
        }
        GameObject.Destroy(coinPrefab);
    }
}
