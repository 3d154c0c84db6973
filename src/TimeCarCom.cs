/*
 * Car whose FireSkill switches skillFSM to TimeCarSkill after base handling.
 */
using UnityEngine;

public class TimeCarCom : CarCom {

    public override void FireSkill()
    {
        base.FireSkill();

        skillFSM.ChangeState(new TimeCarSkill(this));
    }
}
