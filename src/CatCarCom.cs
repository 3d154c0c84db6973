/*
 * A car whose skill restarts the cooldown and switches the skill machine to CatCarSkill.
 */
using UnityEngine;

public class CatCarCom : CarCom
{

    public override void FireSkill()
    {
        base.FireSkill();
        skillFSM.ChangeState(new CatCarSkill(this));
    }

}
