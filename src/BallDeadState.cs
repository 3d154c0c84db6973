/*
 * Death state for a normal ball: on entry it reports the reward through the OnBallDead event,
 * plays the blast effect, flags the ball dead and hides its sprite and labels, then each update
 * waits out a short real-time delay before destroying the object.
 */
using UnityEngine;

public class BallDeadState : BaseState
{
    public BallCom ball;
    private float startTime;
    private const float DELAY_DEATH_SEC = 0.2f;
    public BallDeadState(BallCom b)
    {
        this.ball = b;
    }
    public override void Enter()
    {
        // Unscaled time is used, so the 0.2 second delay still runs out when the game's time scale
        // is slowed or zero.
        startTime = Time.unscaledTime;
        PlayerInfo playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        int count = 0;
        int singleCoin = ball.data.GetReward(ChapterCom.currentChapterLvl, playerInfo.rewardLvl, out count);
        EvtDispatcher.Trigger(Events.OnBallDead, (float)singleCoin, ball, count);
        ball.ShowBlastEffect(ball.transform.position, ball.transform.localScale);
        ball.isDead = true;
        ball.imgTex.color = new Color(0,0,0,0);
        ball.hpLb.enabled = false;
        ball.shadowLb.enabled = false;
    }

    public override void Execute()
    {
        if (Time.unscaledTime - startTime >= DELAY_DEATH_SEC)
        {
            GameObject.Destroy(ball.gameObject);
        }
    }

    public override void Exit()
    {
        
    }
}
