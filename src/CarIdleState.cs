/*
 * Resting car state that snaps the car body back to its stored vertical offset and hides the
 * firing effect on entry; updates do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarIdleState : BaseState
{
    public CarCom car;

    public CarIdleState(CarCom c)
    {
        this.car = c;
    }

    public override void Enter()
    {
        car.bg.transform.localPosition = new Vector3(0, car.carBodyYPos, 0);
        car.fire.gameObject.SetActive(false);
    }

    public override void Execute()
    {
    }

    public override void Exit()
    {
    }
}
