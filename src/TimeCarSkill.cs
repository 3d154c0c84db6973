/*
 * Runs the time car's special attack for four real seconds. Two extra copies of the main weapon,
 * spaced by the current bullet line count, fire each frame while the global time scale decays
 * toward 0.1. The clock uses unscaledTime, so the length stays fixed as the game slows. Both the
 * timed end and Exit set the time scale back to 1.
 */
using UnityEngine;

public class TimeCarSkill : CarSkill {

	const float SKILL_DURATION = 4;
	const string SKILL_BULLET_PREFAB_NAME = "timeCarbullet";

	float startTime;

	public Transform weaponTrans;
	Weapon weapon;
	WeaponFactory weaponFactory;
	GameObject lWeaponGo;
	GameObject rWeaponGo;
	public TimeCarSkill(TimeCarCom c) : base(c) {
		this.car = c;
		this.weaponTrans = car.mainWeaponCom.transform;
		int weaponId = car.data.GetMainWeaponId();
		weaponFactory = new WeaponFactory(Mgr.protoMgr.GetData().m_WeaponData);
		weapon = weaponFactory.GetWeaponModelById(weaponId);
		weapon.SetBulletPrefabName(SKILL_BULLET_PREFAB_NAME);
		lWeaponGo = weaponFactory.CreateWeaponById(weaponId);
		rWeaponGo = weaponFactory.CreateWeaponById(weaponId);
		lWeaponGo.transform.SetParent(this.weaponTrans);
		rWeaponGo.transform.SetParent(this.weaponTrans);
		// Spacing grows with the main weapon's line count, rounded up. For example, 2.3 lines
		// becomes 3, which puts the guns at x = -36 and +36.
		float weaponLine = car.mainWeaponCom.bulletLine;
		weaponLine = Mathf.Ceil(weaponLine);
		lWeaponGo.transform.localPosition = new Vector3((-24 * weaponLine) / 2, 0, 0);
		rWeaponGo.transform.localPosition = new Vector3(24 * weaponLine / 2, 0, 0);
		WeaponCom lWeaponCom = lWeaponGo.GetComponent<WeaponCom>();
		// Same tuning as the robot skill: the cooldown is tripled and kept within 0.05–0.2 s, the
		// lines are cut to a third and kept within 1–7, and the bonus line chance is removed.
		lWeaponCom.weaponCD = Mathf.Clamp(lWeaponCom.weaponCD * 3, 0.05f, 0.2f);
		lWeaponCom.minBulletLine = Mathf.Clamp((int)(lWeaponCom.minBulletLine / 3), 1, 7);
		lWeaponCom.plusBulletPercent = 0;

		WeaponCom rWeaponCom = rWeaponGo.GetComponent<WeaponCom>();
		rWeaponCom.weaponCD = Mathf.Clamp(rWeaponCom.weaponCD * 3, 0.05f, 0.2f);
		rWeaponCom.minBulletLine = Mathf.Clamp((int)(rWeaponCom.minBulletLine / 3), 1, 7);
		rWeaponCom.plusBulletPercent = 0;
	}

	public override void Enter() {
		base.Enter();
		startTime = Time.unscaledTime;
	}

	public override void Execute() {
		float bulletSpeed = car.GetBulletSpeed();
		lWeaponGo.GetComponent<WeaponCom>().Shoot(bulletSpeed, null);
		rWeaponGo.GetComponent<WeaponCom>().Shoot(bulletSpeed, null);
		if (Time.unscaledTime - startTime >= SKILL_DURATION) {
			TimeUtils.SetTimeScale(1);
			car.StopSkill();
		} else {
			// Each frame multiplies the scale by 0.9. Starting from 1, it falls to about 0.59
			// after five frames and hits the 0.1 floor on frame 22.
			TimeUtils.SetTimeScale(Mathf.Clamp(Time.timeScale * 0.9f, 0.1f, 1));
			AppStatic.bulletTimeScale = 1;
		}
	}

	public override void Exit() {
		TimeUtils.SetTimeScale(1);
		GameObject.Destroy(lWeaponGo);
		GameObject.Destroy(rWeaponGo);
	}
}
