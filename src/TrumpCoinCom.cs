/*
 * Moves a pooled coin worth exactly 1 gold. On a Car-tagged contact it pays out; on hitting a
 * BallCom it damages that ball and despawns unpaid. It also despawns past local x of -360 or 360,
 * or below -640 in combined y. Despawning clears velocity and the callback before handing the
 * transform to TrumpCoinFactory.
 */
using System;
using UnityEngine;
using PathologicalGames;

public class TrumpCoinCom : MonoBehaviour
{

    public Vector3 velocity;

    public Rigidbody2D rig;

    public Action<int> reciveGoldCb = null;

    // Use this for initialization
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        rig.velocity = velocity;
    }
    private void OnEnable()
    {
        if (rig!=null)
        {
            rig.velocity = velocity;
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.gameObject.CompareTag("Car"))
        {
            ReciveCoin();
        }else if (collision.gameObject.CompareTag("Ball"))
        {
            // A Ball-tagged object without a BallCom is ignored, and the coin keeps flying.
            BallCom ball = collision.gameObject.GetComponent<BallCom>();
            if (ball!=null)
            {
                ball.BeHit(transform.position);
                UnSpawn();
            }
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (transform.localPosition.x < -360f || transform.localPosition.x > 360f || GetRealLocalPos().y < -640)
        {
            UnSpawn();
        }
    }

    public Vector3 GetRealLocalPos()
    {
        // Adds the parent's local position. A coin at (0, -100) under a parent at (0, -600) gives
        // -700, past the -640 bound.
        return transform.localPosition + transform.parent.localPosition;
    }


    public void ReciveCoin()
    {
        ShowRewardCoinEff();
        if (reciveGoldCb != null)
        {
            reciveGoldCb.Invoke(1);
        }
        UnSpawn();
    }

    void UnSpawn()
    {
        rig.velocity = Vector3.zero;
        reciveGoldCb = null;
        TrumpCoinFactory.UnSpawn(transform);
    }

    void ShowRewardCoinEff()
    {
        GameInfoPanel panel = Mgr.uiMgr.Get<GameInfoPanel>();
        if (panel != null)
        {
            panel.ShowCoinRevice(1, GetRealLocalPos());
        }
    }

    private void OnDestroy()
    {
        rig = null;
        reciveGoldCb = null;
    }
}
