/*
 * Car whose FireSkill switches skillFSM to UFOCarSkill after base handling.
 */
using UnityEngine;

public class UFOCarCom : CarCom {
    public override void FireSkill()
    {
        base.FireSkill();

        skillFSM.ChangeState(new UFOCarSkill(this));
    }
}
