/*
 * Glides a ball to a fixed target point. Enter turns off gravity and physics response and installs
 * a bullet-only hit handler. Execute slides the ball at one unit per scaled second until it is
 * within 0.01 on x and y, then asks the ball to stop the state. Exit hands the ball back to
 * physics with gravity and a sideways push.
 */
using UnityEngine;

public class BallMoveState : BaseState
{
    public BallCom ball;
    Vector3 target;
    float speedSign;
    Vector2 speed;
    public BallMoveState(BallCom b, Vector3 p)
    {
        this.ball = b;
        this.target = p;
    }

    public override void Enter()
    {
        ball.rigid.gravityScale = 0;
        ball.rigid.isKinematic = true;
        // A kinematic body still moves by its velocity, so speed left from falling is dropped.
        ball.rigid.velocity = Vector2.zero;
        // Mathf.Sign returns 1 for zero, so a target straight above or below still gives a push to
        // the right on Exit.
        speedSign = Mathf.Sign(target.x - ball.transform.position.x);
        ball.onColliderEnterCb = OnColliderEnter;
    }
    void OnColliderEnter(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Bullet"))
        {
            ball.BeHit(collider.transform.position);
            collider.gameObject.GetComponent<BulletCom>().Dispose();
        }
    }

    public override void Execute()
    {
        if (AppStatic.ballTimeScale == 0)
        {
            return;
        }
        if (ball.transform.position.DistanceXY(target) > 0.01f)
        {
            ball.transform.position = Vector3.MoveTowards(ball.transform.position, target, Time.deltaTime * 1f);
        }
        else
        {
            ball.StopCurrentState();
        }
    }

    public override void Exit()
    {
        ball.rigid.isKinematic = false;
        ball.rigid.gravityScale = 1;
        ball.rigid.velocity = new Vector3(speedSign * 1f, 0, 0);
    }
}
