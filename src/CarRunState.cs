/*
 * Drives the car toward targetPos in local space at carSpeed units per real second, shooting and
 * playing the fire animation on every update.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarRunState : BaseState
{
    public CarCom car;
    public Vector3 targetPos;
    public float carSpeed = 1080;
    public CarRunState(CarCom c, Vector3 p)
    {
        this.car = c;
        SetTarget(p);
    }

    public override void Enter()
    {
    }

    public override void Execute()
    {
        // Only the x distance is compared; within one frame's step the car snaps to the target,
        // e.g. at 60 fps the step is 1080 * 1/60 = 18 units.
        if (Mathf.Abs(car.transform.localPosition.x - targetPos.x) > carSpeed * Time.unscaledDeltaTime)
        {
            car.transform.localPosition += (targetPos - car.transform.localPosition).normalized * Time.unscaledDeltaTime * carSpeed;
        }
        else
        {
            car.transform.localPosition = targetPos;
        }
        car.currentWeaponCom.Shoot(car.GetBulletSpeed(), null);
        car.PlayFireAnim();
    }

    public override void Exit()
    {
    }

    public void SetTarget(Vector3 pos)
    {
        targetPos = pos;
    }
}
