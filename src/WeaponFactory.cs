/*
 * Builds weapon models and weapon GameObjects from a list of weapon rows. The constructor makes
 * one inactive, empty GameObject per row as a template, named after its weapon type.
 * CreateWeaponById clones the matching template, activates it and attaches a weapon component
 * initialized with a Weapon model. Models handed out by GetWeaponModelById are remembered per id
 * and reused there. Dispose destroys the templates and clears the lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WeaponFactory
{
    private List<WeaponData> datas;
    public Dictionary<WeaponData, GameObject> prefabs = new Dictionary<WeaponData, GameObject>();
    // The models GetWeaponModelById hands out; CreateWeaponById builds from them, so a bullet
    // prefab set on one reaches its weapon.
    private Dictionary<int, Weapon> models = new Dictionary<int, Weapon>();

    public WeaponFactory(List<WeaponData> ds)
    {
        // Copies the caller's list, so later changes to that list don't affect lookups here.
        datas = new List<WeaponData>(ds);
        for (int i = 0; i < datas.Count; i++)
        {
            Weapon lWeapon = new Weapon(datas[i]);
            GameObject lGo = new GameObject(lWeapon.GetWeaponType().ToString() + "Weapon");
            lGo.SetActive(false);
            // Keys are the row objects themselves. Two rows with the same Id both get templates,
            // and CreateWeaponById uses whichever one the enumeration reaches first.
            prefabs.Add(datas[i], lGo);
        }
    }

    public GameObject CreateWeaponById(int id)
    {
        foreach (var data in prefabs)
        {
            if (data.Key.Id == id)
            {
                // Reuses the model last handed out for this id; otherwise it makes a fresh model
                // from the row.
                Weapon lWeapon = models.ContainsKey(id) ? models[id] : new Weapon(data.Key);
                WeaponCom com = null; ;
                GameObject lGo = UnityEngine.Object.Instantiate(data.Value);
                lGo.SetActive(true);
                switch ((eWeaponType)lWeapon.GetWeaponType())
                {
                    case eWeaponType.Normal:
                        // Adds NormalWeaponCom if it is missing; InitData below then receives the
                        // model.
                        com = lGo.GetMissingComponent<NormalWeaponCom>();
                        break;
                    case eWeaponType.ShotGun:
                        break;
                    case eWeaponType.Flash:
                        break;
                    case eWeaponType.WaveGun:
                        break;
                    default:
                        break;
                }
                com.InitData(lWeapon);
                return lGo;
            }
        }
        throw new System.Exception("No such PrefabId!!");
    }

    public Weapon GetWeaponModelById(int id)
    {
        // Each call replaces the stored model for the id, so only the most recent model's changes
        // reach later CreateWeaponById calls. Find picks the first row with the id.
        return models[id] = new Weapon(datas.Find(d => d.Id == id));
    }

    public void Dispose()
    {
        // Only the templates are destroyed; weapons already instantiated from them stay in the
        // scene.
        foreach (GameObject lGo in prefabs.Values)
            GameObject.Destroy(lGo);
        prefabs.Clear();
        datas.Clear();
    }
}
