/*
 * Drives a cat hand with three animations: idle at start, waving once a collider tagged as a ball
 * enters the aim trigger, and leaving when LeaveHand is called. While it is waving and not
 * leaving, any ball entering the hand trigger is killed through BallCom.Dead. OnAnimFinish runs
 * onFinishCb and then destroys the object.
 */
using UnityEngine;

public class CatHandCom : MonoBehaviour
{

    public System.Action onFinishCb;

    public Collider2DEnterTriggerCom enterTrigger;

    public Collider2DEnterTriggerCom handTrigger;

    public GameObject catHand;

    public Animation handAnim;

    private bool isWaving;

    private bool startLeave = false;

    private string IdleAnim = "catAnim1";
    private string WaveAnim = "catAnim2";
    private string LeaveAnim = "catAnim3";

    void Start()
    {
        enterTrigger.onTriggerEnterCb = OnBallEnterAimZone;
        handTrigger.onTriggerEnterCb = OnBallEnterHandZone;
        IdleHand();
    }

    public void IdleHand()
    {
        handAnim.Play(IdleAnim);
    }

    public void WaveHand()
    {
        handAnim.Play(WaveAnim);
        isWaving = true;
    }

    public void LeaveHand()
    {
        // Set before the leave clip plays so neither trigger reacts from here on.
        startLeave = true;
        handAnim.Play(LeaveAnim);
    }

    public void OnAnimFinish()
    {
        if (onFinishCb != null)
        {
            onFinishCb();
        }
        Destroy(gameObject);
    }

    private void OnBallEnterAimZone(Collider2D c)
    {
        if (!startLeave)
        {
            if (c.CompareTag("Ball") || c.CompareTag("FirstCreatedBall"))
            {
                WaveHand();
            }
        }
    }

    private void OnBallEnterHandZone(Collider2D c)
    {
        if (!startLeave && isWaving)
        {
            if (c.CompareTag("Ball") || c.CompareTag("FirstCreatedBall"))
            {
                c.GetComponent<BallCom>().Dead();
            }
        }
    }

}
