/*
 * Runs the robot car's special attack: two extra copies of the car's main weapon sit left and
 * right of it, swing in mirrored arcs and fire every frame for six seconds. The constructor builds
 * and tunes both guns once. Enter starts the clock and Execute drives the sweep, the arm flashing
 * from the halfway point and the stop. Exit destroys the guns and clears the references, including
 * car, so an instance is not reused after Exit.
 */
using UnityEngine;

public class RobotCarSkill : CarSkill {

	public Transform weaponTrans;
	Weapon weapon;
	WeaponFactory weaponFactory;
	GameObject lWeaponGo;
	GameObject rWeaponGo;
	const float DURATION = 6;
	RobotCarCom robotCar;
	const float SKILL_DURATION = 6;
	const float MAX_ANGLE = 30;
	const float ANGLE_SPEED = 1;
	const string SKILL_BULLET_PREFAB_NAME = "robotbullet";
	const float SKILL_BULLET_SPEED = 30;
	float startTime;
	bool startFlash;
	/// <summary>
	/// Frame counter fed to PingPong. It advances by one per Execute call, not by elapsed time.
	/// </summary>
	int angel;
	float anglePreframe = 1;

	public RobotCarSkill(RobotCarCom c) : base(c) {
		robotCar = c;
		this.weaponTrans = car.mainWeaponCom.transform;
		int weaponId = car.data.GetMainWeaponId();
		weaponFactory = new WeaponFactory(Mgr.protoMgr.GetData().m_WeaponData);
		weapon = weaponFactory.GetWeaponModelById(weaponId);
		weapon.SetBulletPrefabName(SKILL_BULLET_PREFAB_NAME);
		// Two separate instances of the same weapon id are created so each side can be rotated on
		// its own.
		lWeaponGo = weaponFactory.CreateWeaponById(weaponId);
		rWeaponGo = weaponFactory.CreateWeaponById(weaponId);
		lWeaponGo.transform.SetParent(this.weaponTrans);
		rWeaponGo.transform.SetParent(this.weaponTrans);
		// Offsets are in the main weapon's local space, 15 units either side.
		lWeaponGo.transform.localPosition = new Vector3(-15, 0, 0);
		rWeaponGo.transform.localPosition = new Vector3(15, 0, 0);
		WeaponCom lWeaponCom = lWeaponGo.GetComponent<WeaponCom>();
		// Triples the base cooldown, then clamps it to 0.05–0.2 seconds. For example, 0.03 becomes
		// 0.09, while 0.1 becomes 0.3 and is clamped to 0.2.
		lWeaponCom.weaponCD = Mathf.Clamp(lWeaponCom.weaponCD * 3, 0.05f, 0.2f);
		// Divides the line count by 3, drops the fraction and clamps to 1–7 lines. For example, 5
		// gives 1, 12 gives 4, and 30 gives 10, which is clamped to 7.
		lWeaponCom.minBulletLine = Mathf.Clamp((int)(lWeaponCom.minBulletLine / 3), 1, 7);
		lWeaponCom.plusBulletPercent = 0;

		WeaponCom rWeaponCom = rWeaponGo.GetComponent<WeaponCom>();
		rWeaponCom.weaponCD = Mathf.Clamp(rWeaponCom.weaponCD * 3, 0.05f, 0.2f);
		rWeaponCom.minBulletLine = Mathf.Clamp((int)(rWeaponCom.minBulletLine / 3), 1, 7);
		rWeaponCom.plusBulletPercent = 0;

	}

	public override void Enter() {
		base.Enter();
		robotCar.arms.ChangeHandSize();
		startTime = Time.time;
	}

	public override void Execute() {

		// PingPong bounces the counter between 0 and 30 degrees; frame 35 gives 25, for instance.
		// The right gun uses the negative angle, so the two guns sweep as mirror images.
		float angleZ = Mathf.PingPong(angel, MAX_ANGLE);
		angel++;
		lWeaponGo.transform.localEulerAngles = new Vector3(0, 0, angleZ);
		rWeaponGo.transform.localEulerAngles = new Vector3(0, 0, -angleZ);
		lWeaponGo.GetComponent<WeaponCom>().Shoot(SKILL_BULLET_SPEED, null);
		rWeaponGo.GetComponent<WeaponCom>().Shoot(SKILL_BULLET_SPEED, null);

		// The flag makes the arm flash start once, three seconds in.
		if (!startFlash && Time.time - startTime >= SKILL_DURATION / 2) {
			startFlash = true;
			robotCar.FlashArms(true);
		}

		// Time.time is scaled, so slowed game time stretches the skill in real seconds.
		if (Time.time - startTime >= SKILL_DURATION) {
			robotCar.StopSkill();
		}
	}

	public override void Exit() {
		robotCar.arms.WaveHand();
		robotCar.FlashArms(false);
		GameObject.Destroy(lWeaponGo);
		GameObject.Destroy(rWeaponGo);
		lWeaponGo = null;
		rWeaponGo = null;
		weaponTrans = null;
		weapon = null;
		weaponFactory = null;
		car = null;
	}

}
