/*
 * Death of a reward ball: it reports the ball's per-coin reward through OnBallDead, plays the
 * blast effect and destroys the object at once.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class RewardBallDeadState : BaseState
{
    public BallCom ball;
    public RewardBallDeadState(BallCom b)
    {
        this.ball = b;
    }
    public override void Enter()
    {
        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        int origin = 0;
        int singleCoin = ball.data.GetReward(ChapterCom.currentChapterLvl, playerInfo.rewardLvl, out origin);
        // The coin count from GetReward is not used; Random.Range on ints excludes the max, so 20
        // to 29 coins are paid.
        EvtDispatcher.Trigger(Events.OnBallDead, (float)singleCoin, ball, UnityEngine.Random.Range(20, 30));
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
