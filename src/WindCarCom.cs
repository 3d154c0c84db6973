/*
 * Wind car that, after base Start, walks its object tree for a WindCarBlowerCom and keeps the last
 * match visited. Its FireSkill enters WindCarSkill and passes the chapter in.
 */
using UnityEngine;

public class WindCarCom : CarCom {

    public WindCarBlowerCom blower;


    public override void Start()
    {
        base.Start();

        gameObject.IterateGameObject(o=> {
            if(o.GetComponent<WindCarBlowerCom>()!=null)
            {
                blower = o.GetComponent<WindCarBlowerCom>();
            }
        });
    }

    public override void FireSkill()
    {
        base.FireSkill();

        skillFSM.ChangeState(new WindCarSkill(this,chapter));
    }
}
