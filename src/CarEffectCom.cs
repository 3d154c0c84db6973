/*
 * Spawns death and birth effects for cars through CreateEffAt, instantiating one hidden template
 * per effect the first time it is needed. The templates are static, so all cars share them until
 * Dispose destroys both and clears the references, after which the next call loads them again.
 */
using UnityEngine;

public class CarEffectCom : EffectCom
{

    public static GameObject carDeadPrefab;
    private static GameObject carBornPrefab;

    public static string CARDEAD_EFF_NAME = "carDeadEff";
    public static string CARBORN_EFF_NAME = "carBornEff";

    public void CreateCarDeadEff(Vector3 p, Transform t)
    {
        if (carDeadPrefab == null)
        {
            carDeadPrefab = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, CARDEAD_EFF_NAME));
            carDeadPrefab.name = CARDEAD_EFF_NAME;
            // The template stays inactive so it never shows by itself.
            carDeadPrefab.SetActive(false);
        }
        var trans = CreateEffAt(carDeadPrefab, t, p, Vector3.zero, CARDEAD_EFF_NAME, 2f);
    }

    public void CreateCarBornEff(Vector3 p, Transform t)
    {
        if (carBornPrefab == null)
        {
            carBornPrefab = Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, CARBORN_EFF_NAME));
            carBornPrefab.name = CARBORN_EFF_NAME;
            carBornPrefab.SetActive(false);
        }
        var trans = CreateEffAt(carBornPrefab, t, p, Vector3.zero, CARBORN_EFF_NAME, 2f);
    }


    public static void Dispose()
    {
        Destroy(carBornPrefab);
        Destroy(carDeadPrefab);
        carBornPrefab = null;
        carDeadPrefab = null;
    }

}
