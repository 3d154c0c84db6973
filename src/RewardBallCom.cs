/// <summary>
/// The reward ball. It bounces, takes hits and splits like any ball; its death goes through
/// RewardBallDeadState, which drops 20 to 29 coins worth the average upgrade gold and destroys it at
/// once. It dies only once.
/// </summary>
public class RewardBallCom : BallCom
{
    public override void Dead()
    {
        if (isDead) return;
        isDead = true;
        ChangeState(new RewardBallDeadState(this));
    }
}
