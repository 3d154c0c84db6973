/*
 * Firing state for showing off the car: the constructor points the car's bullets at a given
 * parent, Enter sets bullet speed to 500, and each update fires into that parent and plays the
 * fire animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarShowState : BaseState
{
    public CarCom car;
    public Transform bulletParent;

    public CarShowState(CarCom c, Transform bp)
    {
        this.car = c;
        this.bulletParent = bp;
        car.bulletParent = bulletParent;
    }

    public override void Enter()
    {
        car.SetBulletSpeed(500);
    }

    public override void Execute()
    {
        car.currentWeaponCom.Shoot(car.data.GetBulletSpeed(), bulletParent);
        car.PlayFireAnim();
    }

    public override void Exit()
    {
    }
}
