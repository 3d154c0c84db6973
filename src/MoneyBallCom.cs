/// <summary>
/// The cash ball. It bounces, takes hits and splits like any ball; its death goes through
/// MoneyBallDeadState, which reports one drop worth 0.1 (the chapter turns it into a MoneyCom pickup)
/// and destroys it at once. It dies only once.
/// </summary>
public class MoneyBallCom : BallCom
{
    public override void Dead()
    {
        if (isDead) return;
        isDead = true;
        ChangeState(new MoneyBallDeadState(this));
    }
}
