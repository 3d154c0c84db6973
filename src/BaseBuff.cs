/*
 * Timed buff base for a car: Enter stamps the scaled game time, and Execute raises isOutOfTime
 * once duration seconds have passed and then stops checking; the flag alone ends nothing here.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class BaseBuff : BaseState
{
    protected CarCom car;
    public float duration;
    protected float startTime;
    public bool isOutOfTime;

    public BaseBuff(CarCom c, float d)
    {
        this.car = c;
        this.duration = d;
    }

    public override void Enter()
    {
        startTime = Time.time;
    }

    public override void Execute()
    {
        if (isOutOfTime)
        {
            return;
        }
        if (Time.time - startTime >= duration)
        {
            isOutOfTime = true;
        }
    }

    public override void Exit()
    {
        
    }
}
