/*
 * Creates a new flash for each call. It instantiates the loaded prefab at the parent's origin and
 * adds a FlashCom linking the weapon transform to the target ball.
 */
using UnityEngine;

public class FlashFactory
{
    public FlashFactory()
    {
    }

    public FlashCom GetFlash(Transform parent, Transform weapon ,BallCom ballCom)
    {
        GameObject g = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "flash"));
        g.transform.SetParent(parent);
        g.transform.localScale = Vector3.one;
        g.transform.localPosition = Vector3.zero;
        FlashCom flash = g.AddComponent<FlashCom>();
        flash.from = weapon;
        flash.to = ballCom;
        return flash;
    }
}
