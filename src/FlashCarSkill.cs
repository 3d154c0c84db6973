/*
 * Lightning skill: on entry it finds every BallCom in the scene and creates one flash from the
 * car's main weapon to each, under the car's behind-effect root. After three seconds it stops the
 * car's skill, and Exit destroys any flashes still alive. Balls that appear after entry get no
 * flash.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlashCarSkill : CarSkill
{
    private FlashFactory flashFactory;
    private BallCom[] balls;
    private List<FlashCom> flashs;
    private float startTime;
    private const float SKILL_DURATION = 3F;

    public FlashCarSkill(CarCom c) : base(c)
    {
        flashs = new List<FlashCom>();
        flashFactory = new FlashFactory();
    }

    public override void Enter()
    {
        base.Enter();
        startTime = Time.time;
        // This is a snapshot taken once. FlashCom destroys its own object when its ball
        // disappears, which is why Exit checks each entry before destroying it.
        balls = GameObject.FindObjectsOfType<BallCom>();
        for (int i = 0; i < balls.Length; i++)
        {
            flashs.Add(flashFactory.GetFlash(car.behindEffRoot, car.mainWeaponCom.transform, balls[i]));
        }
    }

    public override void Execute()
    {
        if ((Time.time - startTime) >= SKILL_DURATION)
        {
            car.StopSkill();
        }
    }

    public override void Exit()
    {
        for (int i = flashs.Count - 1; i > -1; i--)
        {
            if (flashs[i] != null && flashs[i].gameObject != null)
            {
                GameObject.Destroy(flashs[i].gameObject);
            }
        }
    }
}
