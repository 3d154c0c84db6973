/*
 * Robot car variant: it finds its RobotArmsCom among its children at Awake, switches skillFSM to
 * RobotCarSkill when firing, and exposes FlashArms to turn arm flashing on or off.
 */
using UnityEngine;

public class RobotCarCom : CarCom
{
    public RobotArmsCom arms;

    public override void Awake()
    {
        base.Awake();
        arms= gameObject.GetComponentInChildren<RobotArmsCom>();
    }

    public override void FireSkill()
    {
        base.FireSkill();

        skillFSM.ChangeState(new RobotCarSkill(this));
    }

    public void FlashArms(bool flag)
    {
        if (flag)
            arms.StartFlash();
        else
            arms.StopFlash();
    }
}
