/*
 * A car whose skill restarts the cooldown and switches the skill machine to NormalCarSkill.
 */
using UnityEngine;

public class NormalCarCom : CarCom
{

    public override void FireSkill()
    {
        base.FireSkill();
        skillFSM.ChangeState(new NormalCarSkill(this));
    }

}
