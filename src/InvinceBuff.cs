/*
 * Invincibility buff that pulses the car body's alpha down to 0.3 and back, half a second each
 * way, for as long as it lasts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InvinceBuff : BaseBuff
{
    public const float DURATION = 3;

    private Tween tween;
    public InvinceBuff(CarCom c, float d) : base(c, d)
    {
    }

    public override void Enter()
    {
        base.Enter();
        tween = car.bg.DOFade(0.3f, 0.5f);
        tween.SetLoops(-1, LoopType.Yoyo);
    }

    public override void Execute()
    {
        base.Execute();
    }

    public override void Exit()
    {
        // If the car reports more than one buff of this type, the flashing is kept; otherwise
        // every tween on the body is killed and its colour reset to white.
        if (!car.HasMoreThanOneBuff(this.GetType()))
        {
            tween.Kill(false);
            car.bg.DOKill(false);
            car.bg.color = Color.white;
        }
        base.Exit();
    }
}
