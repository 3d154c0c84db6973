/*
 * A car that adds two extra weapons, both built from the main weapon's id with their own bullet
 * prefab, placed 35 units either side of the main weapon and tilted 15 degrees outward. Each
 * fire-animation call shoots both of them, and its skill switches the skill machine to
 * InvisibleCarSkill. PlayInvisibleEff and DisposeInvisibleEff show and remove an effect 50 units
 * above the car.
 */
using UnityEngine;

public class InvisibleCarCom : CarCom
{
    private const string DOUBLE_BULLET_PREFAB_NAME = "invisibleBullet";

    private WeaponFactory weaponFactory;
    private GameObject lWeaponGo;
    private GameObject rWeaponGo;
    private Weapon weapon;
    private GameObject invisibleEff;

    public override void Start()
    {
        InitDoubleWeapons();
    }

    private void InitDoubleWeapons()
    {
        var id = data.GetMainWeaponId();
        var parentTrans = mainWeaponCom.transform; 

        weaponFactory = new WeaponFactory(Mgr.protoMgr.GetData().m_WeaponData);
        weapon = weaponFactory.GetWeaponModelById(id);
        weapon.SetBulletPrefabName(DOUBLE_BULLET_PREFAB_NAME);
        lWeaponGo = weaponFactory.CreateWeaponById(id);
        rWeaponGo = weaponFactory.CreateWeaponById(id);
        lWeaponGo.transform.SetParent(parentTrans);
        rWeaponGo.transform.SetParent(parentTrans);
        lWeaponGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 15));
        rWeaponGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -15));
        lWeaponGo.transform.localPosition = new Vector3(-35, 0, 0);
        rWeaponGo.transform.localPosition = new Vector3(35, 0, 0);
        var lCom = lWeaponGo.GetComponent<WeaponCom>();
        var rCom = rWeaponGo.GetComponent<WeaponCom>();
        // Each copy gets triple the cooldown clamped to 0.05..0.2, a third of the bullet lines
        // clamped to 1..7 and no extra-bullet chance, so the pair fires more sparsely than the
        // main weapon.
        lCom.weaponCD = Mathf.Clamp(lCom.weaponCD * 3, WeaponCom.WEAPON_MIN_CD, WeaponCom.WEAPON_MAX_CD);
        rCom.weaponCD = Mathf.Clamp(rCom.weaponCD * 3, WeaponCom.WEAPON_MIN_CD, WeaponCom.WEAPON_MAX_CD);
        lCom.minBulletLine = Mathf.Clamp(lCom.minBulletLine / 3, 1, 7);
        rCom.minBulletLine = Mathf.Clamp(rCom.minBulletLine / 3, 1, 7);
        lCom.plusBulletPercent = 0;
        rCom.plusBulletPercent = 0;
    }

    private void WeaponFire(Transform t)
    {
        lWeaponGo.GetComponent<WeaponCom>().Shoot(data.GetBulletSpeed(), t);
        rWeaponGo.GetComponent<WeaponCom>().Shoot(data.GetBulletSpeed(), t);
    }

    public override void PlayFireAnim()
    {
        base.PlayFireAnim();
        WeaponFire(bulletParent);
    }

    public override void FireSkill()
    {
        base.FireSkill();
        skillFSM.ChangeState(new InvisibleCarSkill(this));
    }

    public void PlayInvisibleEff()
    {
        // Each call creates a new instance and keeps only the latest in invisibleEff, which is the
        // one DisposeInvisibleEff destroys.
        invisibleEff = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, "InvisibleEff"));
        invisibleEff.transform.SetParent(transform);
        invisibleEff.transform.localScale = Vector3.one;
        invisibleEff.transform.localPosition = new Vector3(0, 50, 0);
    }

    public void DisposeInvisibleEff()
    {
        Destroy(invisibleEff);
    }
}
