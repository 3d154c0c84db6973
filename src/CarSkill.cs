/*
 * Base state for a car's skill. Entering it shows the car's optional skill effect under the car,
 * and SupportBehavior's delayed callback hides it again one second later. Execute and Exit do
 * nothing here; subclasses call base.Enter and add their own behavior.
 */
using UnityEngine;

public class CarSkill : BaseState
{
    protected CarCom car;

    public CarSkill(CarCom c)
    {
        car = c;
    }

    public override void Enter()
    {
        PlayEff();
    }

    public override void Execute()
    {

    }

    public override void Exit()
    {

    }

    private void PlayEff()
    {
        if (car.skillEff != null)
        {
            car.skillEff.transform.SetParent(car.transform);
            car.skillEff.transform.localPosition = Vector3.zero;
            car.skillEff.SetActive(true);
            if (car.skillEff.GetComponent<ParticleSystem>() != null)
            {
                // Play(true) also starts any child particle systems.
                car.skillEff.GetComponent<ParticleSystem>().Play(true);
            }
            SupportBehavior.inst.AddCbAfter(1f, () =>
            {
                // Checked again because a subclass may clear car during the one-second delay, or
                // the effect may be gone by then.
                if (car != null && car.skillEff != null)
                {
                    car.skillEff.transform.SetParent(car.transform);
                    car.skillEff.SetActive(false);
                }
            });
        }
    }
}
