/*
 * Wraps a car's table row, exposing its type, prefab, main weapon and skill cooldown.
 * GetBulletDamage reads the saved damage level and looks it up on a fresh model of the car's main
 * weapon, building a new WeaponFactory from the proto weapon table on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class Car
{
    public CarData data;

    public Car(CarData d)
    {
        data = d;
    }

    public eCarType GetCarType()
    {
        return (eCarType)data.CarType;
    }

    public string GetPrefabName()
    {
        return data.PrefabName;
    }

    public int GetMainWeaponId()
    {
        return data.MainWeapon;
    }

    public float GetSkillCD()
    {
        return data.SkillCD;
    }

    public float GetBulletDamage()
    {
        // Weapon.GetDamageByLvl uses this level as a position in the level list.
        int lLvl = Mgr.saveMgr.Load<PlayerInfo>().damageLvl;
        WeaponFactory lWeaponFactory = new WeaponFactory(new List<WeaponData>(Mgr.protoMgr.GetData().m_WeaponData));
        Weapon lWeapon = lWeaponFactory.GetWeaponModelById(GetMainWeaponId());
        return lWeapon.GetDamageByLvl(lLvl);
    }

    public float GetBulletSpeed()
    {
        int lLvl = Mgr.saveMgr.Load<PlayerInfo>().speedLvl;
        // Returns the saved speed level itself, not a looked-up speed.
        return lLvl;
    }
}
