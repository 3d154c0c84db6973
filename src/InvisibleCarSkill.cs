/*
 * Invisibility skill: on entry it plays the car's invisible effect, adds an InvinceBuff lasting
 * five seconds and collects the Image components found under the car. Once five seconds have
 * passed, the next Execute disposes the effect, removes the buff and stops the skill. Exit runs
 * the same cleanup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class InvisibleCarSkill : CarSkill
{
    private InvisibleCarCom invisibalCar;
    private const float SKILL_DURATION = 5F;
    private float startTime;
    private bool startToDispose = false;
    private InvinceBuff buff;
    private List<Image> imgs = new List<Image>();
    private float targetAlpha = .3f;
    private float smooth = .2f;

    public InvisibleCarSkill(InvisibleCarCom c) : base(c)
    {
        invisibalCar = c;
    }

    public override void Enter()
    {
        base.Enter();
        startTime = Time.time;
        invisibalCar.PlayInvisibleEff();
        // The buff receives the same five-second duration, but this state still removes it
        // explicitly.
        buff = new InvinceBuff(invisibalCar, SKILL_DURATION);
        invisibalCar.AddBuff(buff);
        // Each visited object that has an Image is appended to imgs. The list is never cleared, so
        // entering this instance again appends the same images again.
        invisibalCar.gameObject.IterateGameObject((o) =>
        {
            if (o.GetComponent<Image>() != null)
            {
                imgs.Add(o.GetComponent<Image>());
            }
        });
    }

    public override void Execute()
    {
        if (!startToDispose)
        {
            // Disposal begins on the call after the flag is set, not on the same call.
            if ((Time.time - startTime) >= SKILL_DURATION)
            {
                startToDispose = true;
            }
        }
        else
        {
            invisibalCar.DisposeInvisibleEff();
            bool lCompeleted = true;
            if (lCompeleted)
            {
                invisibalCar.RemoveBuff(buff);
                invisibalCar.StopSkill();
            }
        }
    }

    public override void Exit()
    {
        // Runs whether or not the five seconds have passed, so an early exit also removes the
        // buff.
        invisibalCar.RemoveBuff(buff);
        invisibalCar.DisposeInvisibleEff();
    }
}
