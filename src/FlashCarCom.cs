/*
 * A car that adds one extra weapon, built from the main weapon's id with its own bullet prefab and
 * parented under the main weapon. Each fire-animation call also shoots that weapon, and each frame
 * swings it back and forth between -30 and 30 degrees. Its skill switches the skill machine to
 * FlashCarSkill.
 */
using UnityEngine;
using DG.Tweening;

public class FlashCarCom : CarCom
{
    private const string DOUBLE_BULLET_PREFAB_NAME = "flashBullet";

    private GameObject weaponGo;
    private Weapon weapon;
    private WeaponFactory weaponFactory;
    private const float MAX_ANGLE = 60;
    private float angel = 0;

    public override void FireSkill()
    {
        base.FireSkill();
        skillFSM.ChangeState(new FlashCarSkill(this));
    }


    public override void PlayFireAnim()
    {
        base.PlayFireAnim();
        WeaponFire(bulletParent);
    }

    public override void Start()
    {
        InitDoubleWeapons();
    }

    private void WeaponFire(Transform t)
    {
        weaponGo.GetComponent<WeaponCom>().Shoot(data.GetBulletSpeed(), t);
    }

    private void InitDoubleWeapons()
    {
        var id = data.GetMainWeaponId();
        var parentTrans = mainWeaponCom.transform;
        weaponFactory = new WeaponFactory(Mgr.protoMgr.GetData().m_WeaponData);
        weapon = weaponFactory.GetWeaponModelById(id);
        weapon.SetBulletPrefabName(DOUBLE_BULLET_PREFAB_NAME);
        weaponGo = weaponFactory.CreateWeaponById(id);
        weaponGo.transform.SetParent(parentTrans);
        weaponGo.transform.localPosition = new Vector3(0, 0, 0);
        var com = weaponGo.GetComponent<WeaponCom>();
        // Triples the copy's cooldown within the weapon limits and cuts its bullet lines to a
        // third, at least 1: a 0.05 s, 6-line weapon becomes 0.15 s with 2 lines and no
        // extra-bullet chance.
        com.weaponCD = Mathf.Clamp(com.weaponCD * 3, WeaponCom.WEAPON_MIN_CD, WeaponCom.WEAPON_MAX_CD);
        com.minBulletLine = Mathf.Clamp(com.minBulletLine / 3, 1, 7);
        com.plusBulletPercent = 0;
    }

    public override void Update()
    {
        base.Update();
        // PingPong of an angle that grows by 0.5 per frame, within 0..60 and shifted by 30, sweeps
        // the weapon from -30 to 30 degrees and back.
        var a = Mathf.PingPong(angel, MAX_ANGLE) - MAX_ANGLE / 2;
        angel = angel + 0.5f;
        weaponGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, a));
    }

}
