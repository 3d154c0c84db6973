/*
 * Scatters a group of coins, flies each to one world point, and unspawns them all once the last
 * one arrives. BoomAndFlyTo runs a two-tween sequence per coin with a shared arrival counter. The
 * last arrival sets static fields, and the next Update of any CoinEffCom consumes them.
 */
using CFramework;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CoinEffCom : MonoBehaviour
{
    private Tween t1;
    private Tween t2;
    private Vector3 currentTarget;
    private static List<GameObject> coinList = new List<GameObject>();
    public static System.Action EndCb;
    private static bool unSpawn;

    void Update()
    {
        if (unSpawn && coinList != null)
        {
            for (int i = 0; i < coinList.Count; i++)
            {
                CoinFactory.UnSpawn(coinList[i].transform, true);
            }
            unSpawn = false;
            coinList = null;
            if (EndCb != null)
                EndCb();
        }

    }


    public void CoinMove(Vector3 tmp, Vector3 dest, System.Action cb)
    {
        // SetUpdate(true) runs both tweens on unscaled time, so they still animate while the game
        // is paused.
        t1 = this.transform.DOLocalMove(tmp, 0.5f).SetUpdate(true);
        t1.timeScale = 1;
        t1.onComplete = () =>
            {
                t2 = transform.DOMove(dest, 0.5f).SetUpdate(true);
                t2.timeScale = 1;
                // A random delay of 0 to 0.5 s staggers the arrivals.
                t2.SetDelay(UnityEngine.Random.Range(0, 0.5f));
                t2.onComplete = cb.Invoke;
            };

    }

    public void Reset()
    {
        if (t1 != null)
        {
            t1.Kill();
            t1 = null;
        }
        if (t2 != null)
        {
            t2.Kill();
            t2 = null;
        }
    }

    public static void BoomAndFlyTo(List<GameObject> coins, Vector3 pos, float r, float spd, System.Action cb)
    {
        EndCb = cb;
        // One counter is captured by every coin's callback; with an empty list it never reaches
        // the end, and cb never runs.
        int arrivedCount = 0;
        for (int i = 0; i < coins.Count; i++)
        {
            var cc = coins[i].GetMissingComponent<CoinEffCom>();
            cc.Reset();
            // insideUnitCircle has no z, so the scatter lies in the local x-y plane within radius
            // r.
            cc.CoinMove(coins[i].transform.localPosition + ((Vector3)UnityEngine.Random.insideUnitCircle) * r, pos, () =>
            {
                arrivedCount++;
                if (arrivedCount == coins.Count)
                {
                    coinList = coins;
                    unSpawn = true;
                }
            });
        }
    }
}
