/*
 * Moves a money pickup with its preset velocity. When it touches a Car-tagged object, or its local
 * x leaves the range -360 to 360, it shows the money effect, passes the amount to the callback and
 * destroys itself. Unlike the pooled coins, it is destroyed rather than despawned.
 */
using System;
using UnityEngine;

public class MoneyCom : MonoBehaviour
{

    public Vector3 velocity;
    public float money = 0;

    public Rigidbody2D rig;

    public Action<float> reciveMoneyCb = null;

    // Use this for initialization
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        rig.velocity = velocity;
    }
    private void OnEnable()
    {
        // rig is null until Start runs, and Unity calls OnEnable before Start. The first enable
        // therefore leaves velocity to Start, and later enables reapply it.
        if (rig!=null)
        {
            rig.velocity = velocity;
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (collision.gameObject.CompareTag("Car"))
        {
            ReciveMoney();
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (transform.localPosition.x < -360f || transform.localPosition.x > 360f)
        {
            ReciveMoney();
        }
    }

    public void ReciveMoney()
    {
        ShowRewardCoinEff();
        if (reciveMoneyCb != null)
        {
            reciveMoneyCb.Invoke(money);
        }
        UnSpawn();
    }

    void UnSpawn()
    {
        rig.velocity = Vector3.zero;
        reciveMoneyCb = null;
        Destroy(gameObject);
    }

    void ShowRewardCoinEff()
    {
        GameInfoPanel panel = Mgr.uiMgr.Get<GameInfoPanel>();
        if (panel != null)
        {
            panel.ShowMoneyRevice(money, transform.localPosition);
        }
    }

    private void OnDestroy()
    {
        rig = null;
        reciveMoneyCb = null;
    }
}
