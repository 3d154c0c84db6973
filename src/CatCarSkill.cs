/*
 * Cat skill: on entry it spawns a cat-hand object next to the car, and after eight seconds, or on
 * an early Exit, asks the hand to leave. When the hand finishes it calls OnHandDestroy, which
 * stops the car's skill and drops both references. The startToDispose flag keeps LeaveHand from
 * being requested twice.
 */
using UnityEngine;

public class CatCarSkill : CarSkill
{
    private CatHandCom handCom;
    private const string CAT_HAND = "cathand";
    private const float SKILL_DURATION = 8F;
    private float startTime;
    private bool startToDispose = false;

    public CatCarSkill(CarCom c) : base(c)
    {

    }

    public override void Enter()
    {
        base.Enter();
        startTime = Time.time;
        GameObject handGo = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, CAT_HAND));
        // Placed under the car's parent, 1350 units up in that parent's local space.
        handGo.transform.SetParent(car.transform.parent);
        handGo.transform.localPosition = new Vector3(0, 1350, 0);
        handGo.transform.localScale = Vector3.one;
        handCom = handGo.GetComponent<CatHandCom>();
        // The hand's finish callback, not a timer here, is what ends the skill.
        handCom.onFinishCb = OnHandDestroy;
    }

    public override void Execute()
    {
        if (!startToDispose && (Time.time - startTime) >= SKILL_DURATION)
        {
            startToDispose = true;
            handCom.LeaveHand();
        }
    }

    private void OnHandDestroy()
    {
        // After this, car is null; the base effect callback checks for that.
        car.StopSkill();
        handCom = null;
        car = null;
    }

    public override void Exit()
    {
        // An Exit before the eight seconds still sends the hand away; if the hand is already
        // leaving, nothing more happens.
        if (!startToDispose)
        {
            startToDispose = true;
            handCom.LeaveHand();
        }
    }
}
