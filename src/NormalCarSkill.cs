/*
 * Sweeping-fire skill: the constructor builds an extra copy of the car's main weapon, switches it
 * to the skill bullet prefab and mounts it on the main weapon's transform. While active, the gun
 * turns one degree per tick, reversing between 0 and 45 degrees, and fires at speed 30. After
 * three seconds the skill stops.
 */
using UnityEngine;

public class NormalCarSkill : CarSkill
{
    public Transform weaponTrans;
    private const float MAX_ANGLE = 45f;
    private const float ANGLE_SPEED = 1f;
    private const float SKILL_DURATION = 3F;
    private const string SKILL_BULLET_PREFAB_NAME = "skillbullet";
    private const float SKILL_BULLET_SPEED = 30F;

    private Weapon weapon;
    private WeaponFactory weaponFactory;
    private GameObject lWeaponGo;

    private float startTime;
    private float anglePreframe = ANGLE_SPEED;

    public NormalCarSkill(NormalCarCom c) : base(c)
    {
        // The car's mainWeaponCom must already exist when this constructor runs.
        car = c;
        weaponTrans = car.mainWeaponCom.transform;
        int lId = car.data.GetMainWeaponId();
        weaponFactory = new WeaponFactory(Mgr.protoMgr.GetData().m_WeaponData);
        weapon = weaponFactory.GetWeaponModelById(lId);
        // Must come after GetWeaponModelById and before CreateWeaponById; the factory reuses this
        // model for the gun it creates, so the skill bullet prefab takes effect on that gun.
        weapon.SetBulletPrefabName(SKILL_BULLET_PREFAB_NAME);
        lWeaponGo = weaponFactory.CreateWeaponById(lId);
        lWeaponGo.transform.SetParent(weaponTrans);
        // Offset 15 units to the left of the main weapon.
        lWeaponGo.transform.localPosition = new Vector3(-15f, 0, 0);
    }

    public override void Enter()
    {
        base.Enter();
        startTime = Time.time;
    }

    public override void Execute()
    {
        // Nothing fires for the first 0.05 seconds after Enter. After that the gun turns and
        // shoots on every call, so the sweep speed depends on frame rate: at 60 calls a second, 0
        // to 45 degrees takes about 0.75 s.
        if (Time.time - startTime >= 0.05f)
        {

            // The turn reverses at MAX_ANGLE on the way up and at 0 on the way down (an angle just
            // under 360 counts as below 0).
            if (Mathf.Sign(anglePreframe) > 0)
            {
                if (lWeaponGo.transform.localRotation.eulerAngles.z >= MAX_ANGLE)
                {
                    anglePreframe = -ANGLE_SPEED;
                }
            }

            if (Mathf.Sign(anglePreframe) < 0)
            {
                if (Mathf.DeltaAngle(0, lWeaponGo.transform.localRotation.eulerAngles.z) <= 0)
                {
                    anglePreframe = ANGLE_SPEED;
                }
            }
            lWeaponGo.transform.Rotate(new Vector3(0, 0, anglePreframe));
            lWeaponGo.GetComponent<WeaponCom>().Shoot(SKILL_BULLET_SPEED);
            // The duration check comes after the shot, so the final tick still fires.
            if ((Time.time - startTime) > SKILL_DURATION)
            {
                car.StopSkill();
            }
        }
    }

    public override void Exit()
    {
        // Exit destroys the extra gun and nulls every reference, so this instance cannot be
        // entered again.
        GameObject.Destroy(lWeaponGo);
        lWeaponGo = null;
        weaponTrans = null;
        weapon = null;
        weaponFactory = null;
        car = null;
    }
}
