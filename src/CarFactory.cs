/*
 * Loads one prefab per car data entry up front and instantiates cars by Id. GetCarImgById returns
 * a bare copy of the prefab. GetCarById also attaches the component for the car's type, stores a
 * Car wrapper built from the loaded key, and equips a main weapon made by the shared
 * WeaponFactory. Dispose clears the prefab table and also disposes the weapon factory it was
 * given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarFactory
{
    public WeaponFactory weaponFactory;

    public Dictionary<CarData, GameObject> prefabs = new Dictionary<CarData, GameObject>();

    public CarFactory(List<CarData> ds, WeaponFactory wf)
    {
        weaponFactory = wf;
        // Iterates over a copy of the input list; a repeated CarData key makes Dictionary.Add
        // throw.
        List<CarData> list = new List<CarData>(ds);
        for (int i = 0; i < list.Count; i++)
        {
            Car data = new Car(list[i]);
            GameObject go = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, data.GetPrefabName());
            prefabs.Add(list[i], go);
        }
    }

    public GameObject GetCarImgById(int id)
    {
        foreach (var p in prefabs)
        {
            if (p.Key.Id == id)
            {
                // Plain instance: no car component, data or weapon is attached.
                GameObject g = GameObject.Instantiate(p.Value);
                return g;
            }
        }
        throw new Exception("No such PrefabId!!");
    }


    public GameObject GetCarById(int id)
    {
        
        foreach (var p in prefabs)
        {
            if (p.Key.Id == id)
            {
                // Built from the stored key, so only the Id passed in selects which data the car
                // gets.
                Car data = new Car(p.Key);
                GameObject g = GameObject.Instantiate(p.Value);
                CarCom cCom = null; 
                switch (data.GetCarType())
                {
                    case eCarType.Normal:
                        cCom = g.GetMissingComponent<NormalCarCom>();
                        break;
                    case eCarType.Flash:
                        cCom = g.GetMissingComponent<FlashCarCom>();
                        break;
                    case eCarType.Wind:
                        cCom = g.GetMissingComponent<WindCarCom>();
                        break;
                    case eCarType.UFO:
                        cCom = g.GetMissingComponent<UFOCarCom>();
                        break;
                    case eCarType.Robot:
                        cCom = g.GetMissingComponent<RobotCarCom>();
                        break;
                    case eCarType.Time:
                        cCom = g.GetMissingComponent<TimeCarCom>();
                        break;
                    case eCarType.Cat:
                        cCom = g.GetMissingComponent<CatCarCom>();
                        break;
                    case eCarType.Invisible:
                        cCom = g.GetMissingComponent<InvisibleCarCom>();
                        break;
                    case eCarType.Trump:
                        cCom = g.GetMissingComponent<TrumpCarCom>();
                        break;
                }
                cCom.data = data;
                // data must be assigned first, because the weapon Id is read from cCom.data.
                cCom.SetWeapon(weaponFactory.CreateWeaponById(cCom.data.GetMainWeaponId()),true);
                return g;
            }
        }
        // Thrown when no loaded entry has the requested Id.
        throw new Exception("No such PrefabId!!");
    }

    public void Dispose()
    {
        prefabs.Clear();
        // The weapon factory is disposed as well, so nothing else should still use it after this
        // call.
        weaponFactory.Dispose();
    }

    
}
