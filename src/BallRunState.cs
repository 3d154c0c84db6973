/*
 * Handles a ball in free flight under physics. Enter routes trigger and collision callbacks into
 * this state and Exit clears them. Execute spins the ball by its horizontal travel and kills it
 * once it leaves the play width. Bullets damage the ball and a car without InvinceBuff kills it.
 * Ground and wall contacts reset its velocity, and ground bounces can also shake the camera.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class BallRunState : BaseState
{
    public BallCom ball;
    float rotateSpd = -3;
    Vector3 lastPos;
    Vector2 speed;
    public BallRunState(BallCom b)
    {
        this.ball = b;
    }

    public override void Enter()
    {
        ball.onColliderEnterCb = OnColliderEnter;
        ball.onCollisionEnterCb = OnCollisionEnter;
        lastPos = ball.transform.position;
    }

    public override void Execute()
    {
        if (AppStatic.ballTimeScale == 0)
        {
            return;
        }
        // Spin direction follows the sign of the x travel since the last frame and is scaled per
        // frame by timeScale, not deltaTime; with no x movement Sign gives 1, so the ball turns -3
        // degrees.
        ball.transform.Rotate(new Vector3(0, 0, Mathf.Sign(ball.transform.position.x - lastPos.x) * rotateSpd * Time.timeScale));
        lastPos = ball.transform.position;
        RefreshBallPosCheck();
    }

    void RefreshBallPosCheck()
    {
        // A local x beyond ±360 counts as off the play area and kills the ball.
        if (ball.transform.localPosition.x < -360 || 
            ball.transform.localPosition.x > 360)
        {
            ball.Dead();
        }
    }

    public override void Exit()
    {
        ball.onColliderEnterCb = null;
        ball.onCollisionEnterCb = null;
    }

    void OnColliderEnter(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Bullet"))
        {
            ball.BeHit(collider.transform.position);
            collider.gameObject.GetComponent<BulletCom>().Dispose();
        }
        else if (collider.gameObject.CompareTag("Car"))
        {
            // A car under InvinceBuff passes through without killing the ball.
            if (!collider.gameObject.GetComponent<CarCom>().HasBuff(typeof(InvinceBuff)))
            {
                ball.Dead();
                EvtDispatcher.Trigger(Events.OnCarHit);
            }
        }
    }

    private void OnCollisionEnter(Collision2D collision)
    {
        Vector2 vec = ball.rigid.velocity;
        if (collision.gameObject.CompareTag("Ground"))
        {
            // Bounce height is set, not reflected: with a bounce scale of 1 the new y speed lands
            // between 5.8 and 6.2.
            vec.y = (6f + UnityEngine.Random.Range(-0.2f, 0.2f)) * ball.GetBounceScale();
            ball.rigid.velocity = vec;
            ball.ShowLandEffect(collision.contacts[0].point);
            ShakeScreen();
        }
        else if (collision.gameObject.CompareTag("LeftWall"))
        {
            // Both walls keep the current x direction but fix its speed at 1.
            float sign = Mathf.Sign(vec.x);
            ball.rigid.velocity = new Vector2(sign * 1, vec.y);
        }
        else if (collision.gameObject.CompareTag("RightWall"))
        {
            float sign = Mathf.Sign(vec.x);
            ball.rigid.velocity = new Vector2(sign * 1, vec.y);
        }
    }

    void ShakeScreen()
    {
        float splitTime = ball.data.GetSplitTime();
        // Only a split time of 1 or more shakes; power grows from 5 at 1 to 10 at 5, so 3 gives 5
        // + 2/4*5 = 7.5, and anything above 5 caps at 10.
        if (splitTime >= 1)
        {
            float power = 1;
            if (splitTime > 5)
            {
                power = 10;
            }
            else
            {
                power = 5 + (splitTime - 1) / 4 * 5;
            }
            Tweener tween = Camera.main.transform.DOPunchPosition(new Vector3(0, power, 0), 0.5f, 10, 1);
            tween.onComplete = () => 
            {
                // Puts the camera back at its rest position when the punch ends.
                Camera.main.transform.localPosition = new Vector3(0,0,-1000);
            };
            if (AppStatic.playVibrate)
            {
                Handheld.Vibrate();
            }
        }
    }
}
