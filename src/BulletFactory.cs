/*
 * Spawns bullets from one pooled prefab and fans them out sideways. The constructor keeps an
 * inactive copy of the prefab as a template. The first Create call builds a PoolManager pool named
 * after the prefab, and later calls reuse that pool. Each bullet is parented, placed at pos, aimed
 * along dir and given speed and direction on its BulletCom, then shifted on local x by an offset
 * from an even or odd pattern. UnSpawn returns a bullet to the pool matching its name or only
 * deactivates it.
 */
using UnityEngine;
using PathologicalGames;

public class BulletFactory
{
    public string prefabName;
    public float bulletSpeed;
    public Transform tParent;
    public GameObject bulletPrefab;

    
    /// <summary>
    /// Offsets for even counts, in pairs spaced 18 apart around the centre: 2 bullets land at -9
    /// and 9, and 4 bullets at -9, 9, -27 and 27.
    /// </summary>
    float[] doubleBulletPosX = new float[]{
                                            -9,9,
                                            -27,27,
                                            -45,45,
                                            -63,63,
                                        };

    /// <summary>
    /// Offsets for odd counts: the first bullet is centred and the rest alternate outward in steps
    /// of 18, so 3 bullets land at 0, -18 and 18.
    /// </summary>
    float[] singleBulletPosX = new float[]{
                                            0,  -18, 18,
                                           -36,  36,
                                           -54,  54,
                                           -72,  72
                                        };

    public BulletFactory(string pName, float bSpeed,Transform p)
    {
        prefabName = pName;
        bulletSpeed = bSpeed;
        tParent = p;
        // The pool is built from this inactive copy rather than from the loaded asset.
        bulletPrefab = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, prefabName));
        bulletPrefab.name = prefabName;
        bulletPrefab.SetActive(false);
    }

    public void Create(Vector3 pos, Vector3 dir,Transform parent, int count)
    {
        // A null parent falls back to the transform given at construction.
        parent = parent ?? tParent;
        // Even counts use doubleBulletPosX and odd counts use singleBulletPosX; the bullet's loop
        // index is the array index.
        float[] dir2D = count % 2 == 0 ? doubleBulletPosX : singleBulletPosX; 
        for (int i = 0; i < count; i++)
        {
            Transform t = null;
 
            //如果有pool就不创建新的
            if (!PoolManager.Pools.ContainsKey(prefabName))
            {
                //创建pool
                SpawnPool bulletPool = PoolManager.Pools.Create(prefabName);
                //创建prefab
                bulletPool.CreatePrefabPool(new PrefabPool(bulletPrefab.transform));
                //生成
                t = bulletPool.Spawn(prefabName);
                t.gameObject.SetActive(true);
                t.SetParent(parent);
                t.localScale = Vector3.one;
                // The name must equal the pool name, because UnSpawn finds the pool through the
                // transform's name.
                t.name = prefabName;
                
                t.position = pos;
                t.up = dir.normalized;
                BulletCom bCom = t.GetComponent<BulletCom>();
                bCom.speed = bulletSpeed;
                bCom.direction = dir;
            }
            else
            {
                t = PoolManager.Pools[prefabName].Spawn(prefabName);
                t.SetParent(parent);
                t.localScale = Vector3.one;
                t.up = dir.normalized;

                GameObject g = t.gameObject;
                g.name = prefabName;
                g.SetActive(true);
                g.transform.position = pos;

                BulletCom bCom = t.GetComponent<BulletCom>();
                bCom.speed = bulletSpeed;
                bCom.direction = dir;
            }
            // The offset is added in the parent's local space after placement, so the spread
            // follows the parent's x axis and not dir.
            t.transform.localPosition += new Vector3(dir2D[i], 0, 0);
        } 
    }



    
    public static void UnSpawn(Transform t)
    {
        // Deactivation is the fallback when no pool has this name or the pool did not spawn t.
        if (PoolManager.Pools.ContainsKey(t.name) && PoolManager.Pools[t.name].IsSpawned(t))
        {
            PoolManager.Pools[t.name].Despawn(t);
        }
        else
        {
            t.gameObject.SetActive(false);
        }
    }

    public void Dispose()
    {
        if (PoolManager.Pools.ContainsKey(prefabName))
        {
            // Removing the pool means the next Create with this name builds a new one.
            PoolManager.Pools.Destroy(prefabName);
        }
        GameObject.Destroy(bulletPrefab);
    }
}
