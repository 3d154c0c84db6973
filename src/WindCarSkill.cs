/*
 * Runs the wind car's blow skill. Each frame, every ball within 250 units horizontally of the car
 * gets a force: its x part points toward the car, and its y part is flipped by the sign of the
 * ball's vertical velocity. After three seconds the force fades and the blown balls lose 10% of
 * their speed per frame; at four seconds the skill stops. Enter turns on the blower and attaches a
 * tornado effect to the current weapon, and Exit reverses both.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindCarSkill : CarSkill {

	const float WIND_ZONE_WIDTH = 250f;
	const float WIND_FORCE = 10f;
	const string TORNADO_EFF = "TornadoEff";
	const float SKILL_DURATION = 3f;
	const float SKILL_STOP_SEC = 4;
	const float MAX_FORCE = 10f;
	const float X_FORCE = 10f;
	const float Y_FORCE = 15f;
	float startTime;
	WindCarCom windCar;
	ChapterCom chapter;
	GameObject windEff;
	float frocePlus = 1f;
	Vector3 shouldPos = Vector3.zero;
	List<BallCom> blowingBalls = new List<BallCom>();
	public WindCarSkill(WindCarCom c, ChapterCom cp) : base(c) {
		windCar = c;
		this.chapter = cp;
	}

	public override void Enter() {
		base.Enter();
		startTime = Time.time;
		windCar.blower.Blow(true);
		AddEff();
	}

	private void AddEff() {
		windEff = GameObject.Instantiate<GameObject>(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, TORNADO_EFF));
		windEff.transform.SetParent(windCar.currentWeaponCom.transform);
		windEff.transform.localPosition = Vector3.zero;
		windEff.transform.localScale = Vector3.one;
	}

	void RemoveEff() {
		GameObject.Destroy(windEff);
	}
	public override void Execute() {
		// The list is rebuilt each frame, so the slowdown only touches balls currently in the
		// zone.
		blowingBalls.Clear();
		for (int i = 0; i < chapter.currentBalls.Count; ++i) {
			if (IsInWindArea(chapter.currentBalls[i].transform.localPosition)) {
				this.Blow(chapter.currentBalls[i]);
				blowingBalls.Add(chapter.currentBalls[i]);
			}
		}
		if (Time.time - startTime >= SKILL_DURATION) {
			// frocePlus falls linearly from 1 to 0 over the last second; at 3.5 s it is 0.5.
			frocePlus = 1 - (Time.time - startTime - SKILL_DURATION);
			for (int i = 0; i < blowingBalls.Count; ++i) {
				blowingBalls[i].rigid.velocity *= 0.9f;
			}
			if (Time.time - startTime >= SKILL_STOP_SEC) {
				windCar.StopSkill();
			}
		}

	}

	/// <summary>
	/// Only horizontal distance counts; height is ignored.
	/// </summary>
	bool IsInWindArea(Vector3 pos) {

		return Mathf.Abs(pos.x - windCar.transform.localPosition.x) < WIND_ZONE_WIDTH;
	}

	void Blow(BallCom ball) {
		float sgn = Mathf.Sign(ball.rigid.velocity.y);
		// Vector2 times Vector2 scales each axis separately. Take direction (0.6, 0.8) with upward
		// motion: it gives (-6, -12), then (-60, -120) after the factor of 10, and is clamped to
		// length 10. Before the fade, most balls get the full force of 10.
		Vector2 vec = -(ball.transform.localPosition - windCar.transform.localPosition).normalized * new Vector2(X_FORCE, sgn * Y_FORCE) * MAX_FORCE * frocePlus;
		vec = Vector2.ClampMagnitude(vec, MAX_FORCE);
		ball.rigid.AddForce(vec, ForceMode2D.Force);
	}

	public override void Exit() {
		windCar.blower.Blow(false);
		RemoveEff();
	}
}
