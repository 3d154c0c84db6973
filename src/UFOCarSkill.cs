/*
 * Spawns a UFO prefab high above the car's parent on the UI layer and hands it the eight-second
 * duration. Execute only ends the skill once that time passes. UFOCom hides its beam, flies off
 * and destroys itself on its own timer, so Exit has nothing to tear down.
 */
using System.Collections.Generic;
using UnityEngine;

public class UFOCarSkill : CarSkill {

	const float SKILL_DURATION = 8;
	float startTime;
	List<UFOCom> ufos = new List<UFOCom>();

	public UFOCarSkill(CarCom c) : base(c) { }

	public override void Enter() {
		base.Enter();
		GameObject go = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "UFO"));
		go.transform.SetParent(car.transform.parent);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(0, 1000f, 0);
		go.SetAllLayer(LayerMask.NameToLayer("UI"));
		go.GetComponent<UFOCom>().duration = SKILL_DURATION;
		startTime = Time.time;
	}

	public override void Execute() {
		if (Time.time - startTime >= SKILL_DURATION) {
			car.StopSkill();
		}
	}

	public override void Exit() {

	}

}
