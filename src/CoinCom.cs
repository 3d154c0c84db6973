/*
 * Pooled coin pickup that flies out, slows down while resting on colliders, and pays its gold when
 * collected. ShowCoin launches it with velocity and schedules a fade at 5 seconds and a return to
 * the pool at 7 through SupportBehavior. Touching an object tagged Car, or moving beyond ±360 on
 * local x, calls ReciveCoin. ReciveCoin shows the reward effect, passes gold to reciveGoldCb and
 * unspawns the coin. UnSpawn clears the callback and velocity, hands the transform to CoinFactory,
 * rewinds the fades and cancels both scheduled callbacks.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class CoinCom : MonoBehaviour
{

    public Vector3 velocity;

    public int gold;

    public Rigidbody2D rig;

    public Action<int> reciveGoldCb;

    bool startReduceSpeed;

    DOTweenAnimation[] tweens;

    Image img;

    private bool startBlast = true;

    // Use this for initialization
    void Awake()
    {
        rig = GetComponent<Rigidbody2D>();
        // Caches every fade tween on the coin and its children once; Hide, Kill and Reset all act
        // on this same array.
        tweens = transform.GetComponentsInChildren<DOTweenAnimation>();
        img = GetComponentInChildren<Image>();
    }


    void Start()
    {
    }

    private void OnEnable()
    {
    }

    public void ShowCoin()
    {
        if (rig != null)
        {
            rig.velocity = velocity;
            // The timers are scheduled only when a Rigidbody2D exists, so a coin without one never
            // fades or unspawns on its own.
            SupportBehavior.inst.AddCbAfter(5, HideCoinAnim, false);
            SupportBehavior.inst.AddCbAfter(7, UnSpawn, false);
        }
    }

    void HideCoinAnim()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].DOPlay();
        }
    }

    void KillCoinAnim()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].DOKill();
        }
    }

    void ResetCoinAnim()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].DORewind();
        }
        var color = img.color;
        color.a = 1;
        img.color = color;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Car"))
        {
            ReciveCoin();
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // The x check means a coin that leaves the ±360 local band is paid out as if it had been
        // caught.
        if (transform.localPosition.x < -360 || transform.localPosition.x > 360)
        {
            ReciveCoin();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        startReduceSpeed = true;
        startBlast = false;
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        var v = rig.velocity;
        if (Mathf.Abs(v.x) >= 0.01f)
        {
            // Horizontal speed loses 5% per physics step while the coin stays in contact. For
            // example, 10 becomes 9.5 and then 9.025. The check stops adjusting once the speed is
            // below 0.01.
            v.x = Mathf.Lerp(v.x, 0, 0.05f);
            rig.velocity = v;
        }
    }

    public void ReciveCoin()
    {
        ShowRewardCoinEff();
        if (reciveGoldCb != null)
        {
            reciveGoldCb(gold);
        }
        // The callback runs before UnSpawn clears it, so the listener receives gold exactly once
        // per collection.
        UnSpawn();
    }

    void UnSpawn()
    {
        startReduceSpeed = false;
        startBlast = false;
        rig.velocity = Vector3.zero;

        // Clearing the callback stops a reused coin from paying a listener registered for an
        // earlier spawn.
        reciveGoldCb = null;
        CoinFactory.UnSpawn(transform, false);

        // Fades are rewound and alpha goes back to 1, so a respawned coin is visible and fades again.
        ResetCoinAnim();
        if (SupportBehavior.inst != null)
        {
            // Cancels the pending 5- and 7-second timers, so they don't fire against this coin
            // after it has been reused.
            SupportBehavior.inst.RemoveCb(HideCoinAnim);
            SupportBehavior.inst.RemoveCb(UnSpawn);
        }
    }

    void ShowRewardCoinEff()
    {
        GameInfoPanel infoPanel = Mgr.uiMgr.Get<GameInfoPanel>();
        if (infoPanel != null)
        {
            infoPanel.ShowCoinRevice(gold, transform.localPosition);
        }
    }

    private void OnDestroy()
    {
        rig = null;
        reciveGoldCb = null;
        KillCoinAnim();
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(HideCoinAnim);
            SupportBehavior.inst.RemoveCb(UnSpawn);
        }
    }
}
