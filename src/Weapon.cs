/*
 * Model of one weapon row, plus the level table used to scale it. Per-level stats index the level
 * list by position, so level l reads the l-th row rather than the row whose Lv equals l, and a
 * level outside the list throws. The bullet prefab comes from the row and can be overridden per
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon
{
    public WeaponData data;
    public const float BULLET_MAX_SPEED = 12F;
    private List<LevelData> weaponLevels = new List<LevelData>();
    private string bulletPrefabName = string.Empty;

    public Weapon(WeaponData d)
    {
        data = d;
        bulletPrefabName = data.BulletPrefabName;
        // A new list is built from the table's level rows on every construction.
        weaponLevels = new List<LevelData>(Mgr.protoMgr.GetData().m_LevelData);
    }

    public eWeaponType GetWeaponType()
    {
        return (eWeaponType)data.WeaponType;
    }

    public string GetBulletPrefabName()
    {
        return bulletPrefabName;
    }

    public void SetBulletPrefabName(string n)
    {
        bulletPrefabName = n;
    }

    public float GetDamageByLvl(int l)
    {
        return weaponLevels[l].Damage;
    }

    public float GetBulletCountPreSecByLvl(int l)
    {
        return weaponLevels[l].Speed;
    }

    public float GetBulletSpeedByLvl(int l)
    {
        // The level is ignored; every level gets BULLET_MAX_SPEED.
        return BULLET_MAX_SPEED;
    }

    public float GetFirePreSec()
    {
        var playerInfo = Mgr.saveMgr.Load<PlayerInfo>();
        // Bullets per second at the saved speed level times damage at the saved damage level; for
        // example, Speed 4 and Damage 2.5 give 10.
        return GetBulletCountPreSecByLvl(playerInfo.speedLvl) * GetDamageByLvl(playerInfo.damageLvl);
    }
}
