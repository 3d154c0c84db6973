/*
 * Car with two angled copies of its main weapon that fire together with the normal fire animation.
 * Start builds both copies from the proto weapon data and parents them 35 units to either side of
 * the main weapon, tilted ±15 degrees. It then retunes their cooldown, bullet line and bonus
 * percent. Start does not call base.Start. PlayFireAnim makes both copies shoot from bulletParent
 * at the car's bullet speed, and FireSkill enters TrumpCarSkill.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class TrumpCarCom : CarCom {

    private const string DOUBLE_BULLET_PREFAB_NAME = "trumpBullet";

    /// <summary>
    /// 左武器
    /// </summary>
    private GameObject lWeaponGo;

    /// <summary>
    /// 右武器
    /// </summary>
    private GameObject rWeaponGo;

    private Weapon weapon;
    private WeaponFactory weaponFactory;

    public override void FireSkill()
    {
        base.FireSkill();

        skillFSM.ChangeState(new TrumpCarSkill(this));
    }

    public override void PlayFireAnim()
    {
        base.PlayFireAnim();
     
        // Both side weapons fire each time the base fire animation plays, at the speed from the
        // car's data.
        WeaponFire(bulletParent);
    }

    private void WeaponFire(Transform t)
    {
        lWeaponGo.GetComponent<WeaponCom>().Shoot(data.GetBulletSpeed(), t);
        rWeaponGo.GetComponent<WeaponCom>().Shoot(data.GetBulletSpeed(), t);
    }

    public override void Start()
    {
        InitDoubleWeapons();
    }

    //初始化双武器
    private void InitDoubleWeapons()
    {
        var id = data.GetMainWeaponId();
        var t = mainWeaponCom.transform;
        weaponFactory = new WeaponFactory(Mgr.protoMgr.GetData().m_WeaponData);
        weapon = weaponFactory.GetWeaponModelById(id);
        weapon.SetBulletPrefabName(DOUBLE_BULLET_PREFAB_NAME);

        lWeaponGo = weaponFactory.CreateWeaponById(id);
        rWeaponGo = weaponFactory.CreateWeaponById(id);
        lWeaponGo.transform.SetParent(t);
        rWeaponGo.transform.SetParent(t);

        lWeaponGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 15));
        rWeaponGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -15));
        lWeaponGo.transform.localPosition = new Vector3(-35, 0, 0);
        rWeaponGo.transform.localPosition = new Vector3(35, 0, 0);

        var lWC = lWeaponGo.GetComponent<WeaponCom>();
        var rWC = rWeaponGo.GetComponent<WeaponCom>();

        // Cooldown is tripled and then kept between 0.05 and 0.2. For example, 0.05 becomes 0.15,
        // and 0.1 becomes 0.3, which is capped to 0.2.
        lWC.weaponCD = Mathf.Clamp(lWC.weaponCD * 3, 0.05f, 0.2f);
        rWC.weaponCD = Mathf.Clamp(rWC.weaponCD * 3, 0.05f, 0.2f);

        // The bullet line is cut to a third and kept between 1 and 7. For example, 10 becomes 3,
        // and 2 becomes 0, which is raised to 1.
        lWC.minBulletLine = Mathf.Clamp((int)(lWC.minBulletLine / 3), 1, 7);
        rWC.minBulletLine = Mathf.Clamp((int)(rWC.minBulletLine / 3), 1, 7);

        lWC.plusBulletPercent = 0;
        rWC.plusBulletPercent = 0;
    }
}
