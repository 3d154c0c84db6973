/*
 * Death of a money ball: on entry it reports a single coin worth 0.1 through OnBallDead, plays the
 * blast effect and destroys the object at once, with no delay.
 */
using UnityEngine;

public class MoneyBallDeadState : BaseState
{
    public MoneyBallCom ball;
    public MoneyBallDeadState(MoneyBallCom b)
    {
        this.ball = b;
    }
    public override void Enter()
    {
        int count = 1;
        float singleCoin = 0.1f;
        EvtDispatcher.Trigger(Events.OnBallDead, (float)singleCoin, ball, count);
        ball.ShowBlastEffect(ball.transform.position, ball.transform.localScale);
        GameObject.Destroy(ball.gameObject);
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {
        
    }
}
