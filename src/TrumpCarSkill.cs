/*
 * Runs the coin-rain skill. For four seconds it drops batches of 20 coins from random points above
 * the play area, at most every 0.3 seconds, and each collected coin adds its gold to the chapter's
 * tally with a sound. The factory is created in Enter under the car's parent and disposed one
 * second after Exit.
 */
using System;
using UnityEngine;

public class TrumpCarSkill : CarSkill {

	const int COIN_NUM_EVERY_TIME_CREATED = 20;
	const int MAX_COIN_EXIST = 200;
	const float SKILL_DURATION = 4;
	const float CREATE_GOLD_CD = 0.3f;

	float lastCreateTime;
	float startTime;
	TrumpCoinFactory factory;
	int createdCoin;

	public TrumpCarSkill(CarCom c) : base(c) {
		this.car = c;
	}

	public override void Enter() {
		base.Enter();
		this.startTime = Time.time;
		factory = new TrumpCoinFactory(car.transform.parent);
	}

	public override void Execute() {
		if (Time.time - startTime <= SKILL_DURATION) {
			// The cap is checked per batch. With batches of 20, creation stops after the tenth
			// batch at exactly 200, although four seconds would allow about 13 batches.
			if (createdCoin < MAX_COIN_EXIST && (Time.time - lastCreateTime > CREATE_GOLD_CD)) {
				this.lastCreateTime = Time.time;
				for (int i = 0; i < COIN_NUM_EVERY_TIME_CREATED; ++i) {
					Transform coin = factory.Create(GetRandVector3(), GetRandVelocity(), OnReciveCoin);
					coin.gameObject.GetMissingComponent<TrumpCoinCom>().reciveGoldCb += OnReciveCoin;
					createdCoin++;
				}
			}
		} else {
			car.StopSkill();
		}
	}

	private void OnReciveCoin(int i) {
		car.chapter.receivedGold += i;
		Mgr.audioMgr.PlaySound("coinSound", true);
	}

	Vector3 GetRandVelocity() {
		float x = 0;
		float y = UnityEngine.Random.Range(-2f, -1f);
		return new Vector3(x, y, 0);
	}

	Vector3 GetRandVector3() {
		// Spawn points spread ±300 in x and 900–950 in y in the parent's local space.
		float x = UnityEngine.Random.Range(-300, 300f);
		float y = UnityEngine.Random.Range(900f, 950f);
		return new Vector3(x, y, -0.1f);
	}
	public override void Exit() {
		SupportBehavior.inst.AddCbAfter(1, factory.Dispose);

		factory = null;
		base.Exit();
	}

}
