/*
 * Spawns up to 400 ribbon objects from five prefabs through PathologicalGames pools, keeps them
 * hidden, and later scatters them from the screen edges. Create runs as a coroutine and fills a
 * shared static list with one ribbon per frame. ShowRibbon shows and launches every listed ribbon,
 * then schedules UnSpawn to return them to their pools and empty the list. Dispose destroys the
 * pools and drops the templates, so the next access to inst rebuilds them.
 */
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RibbonFactory {
    public const string RIBBON1_PREFAB_NAME = "Ribbon1";
    public const string RIBBON2_PREFAB_NAME = "Ribbon2";
    public const string RIBBON3_PREFAB_NAME = "Ribbon3";
    public const string RIBBON4_PREFAB_NAME = "Ribbon4";
    public const string RIBBON5_PREFAB_NAME = "Ribbon5";
    /// <summary>
    /// Number of ribbons one Create run adds to the list.
    /// </summary>
    const int RIBBON_NUMBER = 400;
    GameObject[] ribbon;
    int chooseNum;
    /// <summary>
    /// Static list shared by Create, ShowRibbon and UnSpawn.
    /// </summary>
    static List<Transform> ribbonList;
    static RibbonFactory ribbonFactory;
    /// <summary>
    /// Create checks this on every iteration, so clearing it stops the coroutine at its next step.
    /// </summary>
    public bool canCreate;//可否生成飘带

    RibbonFactory() {
        InitArray();
        ribbonList = new List<Transform>();
    }

    /// <summary>
    /// Lazy singleton. If Dispose has set the templates to null, they are reloaded here.
    /// </summary>
    public static RibbonFactory inst {
        get {
            if (ribbonFactory == null) {
                ribbonFactory = new RibbonFactory();
            }

            if (ribbonFactory.ribbon == null) {
                ribbonFactory.InitArray();
            }
            return ribbonFactory;
        }
    }

    /// <summary>
    /// Instantiate names copies with a "(Clone)" suffix, so each copy is renamed to match the pool
    /// key used by Create and Dispose. The copies are then deactivated so the templates never show.
    /// </summary>
    public void InitArray() {
        ribbon = new GameObject[5];

        ribbon[0] = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, RIBBON1_PREFAB_NAME));
        ribbon[0].name = RIBBON1_PREFAB_NAME;
        ribbon[1] = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, RIBBON2_PREFAB_NAME));
        ribbon[1].name = RIBBON2_PREFAB_NAME;
        ribbon[2] = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, RIBBON3_PREFAB_NAME));
        ribbon[2].name = RIBBON3_PREFAB_NAME;
        ribbon[3] = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, RIBBON4_PREFAB_NAME));
        ribbon[3].name = RIBBON4_PREFAB_NAME;
        ribbon[4] = GameObject.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, RIBBON5_PREFAB_NAME));
        ribbon[4].name = RIBBON5_PREFAB_NAME;

        for (int i = 0; i < ribbon.Length; i++) {
            ribbon[i].gameObject.SetActive(false);
        }

    }
    public IEnumerator Create(Transform ribbonParent) {
        Transform t = null;
        for (int i = 0; i < RIBBON_NUMBER; ++i) {
            // The integer overload excludes the maximum, so the result indexes 0 to 4.
            chooseNum = Random.Range(0, 5);

            // The first spawn of each prefab creates its pool keyed by the prefab name. Later
            // spawns take the branch that reuses that pool.
            if (canCreate && ribbon != null && !PoolManager.Pools.ContainsKey(ribbon[chooseNum].name)) {//Pool管理器没有该对象池，进入CreatePool
                SpawnPool pool = PoolManager.Pools.Create(ribbon[chooseNum].name);//Pool管理器中创建该类的对象池
                pool.CreatePrefabPool(new PrefabPool(ribbon[chooseNum].transform));//对象池中创建预设池
                t = pool.Spawn(ribbon[chooseNum].name);//取出该池中的对象，并存储到光圈中
                t.SetParent(ribbonParent);
                t.localScale = Vector3.one;
                t.name = ribbon[chooseNum].name;
                t.gameObject.SetActive(false);
            } else if (!canCreate || ribbon == null) {
                break;
            } else if (canCreate && ribbon != null && PoolManager.Pools.ContainsKey(ribbon[chooseNum].name)) {
                //用预设复制生成新对象，并取出；
                t = PoolManager.Pools[ribbon[chooseNum].name].Spawn(ribbon[chooseNum].name);
                t.SetParent(ribbonParent);
                t.localScale = Vector3.one;
                t.name = ribbon[chooseNum].name;
                // The spawned ribbon stays hidden until ShowRibbon shows it on a win.
                t.gameObject.SetActive(false);
            }
            // Yielding after each add spreads the 400 spawns over 400 frames.
            ribbonList.Add(t);
            yield return null;
        }

    }
    /// <summary>
    /// 设置UI飘带位置，并添加到list中管理，最后回收
    /// </summary>
    public void ShowRibbon() {
        for (int i = 0; i < ribbonList.Count; ++i) {
            ribbonList[i].gameObject.SetActive(true);
            SetPosition(ribbonList[i]);
            MoveRibbon(ribbonList[i]);
            // This call sits inside the loop, so one UnSpawn callback is queued for each ribbon.
            // The first one to fire despawns them all.
            SupportBehavior.inst.AddCbAfter(5f, UnSpawn, false);
        }
    }
    /// <summary>
    /// 飘带的飘落方式
    /// </summary>
    /// <param name="t"></param>
    void MoveRibbon(Transform t) {
        // The prefab must carry a Rigidbody2D, because the force is applied straight to it.
        Rigidbody2D body = t.GetComponent<Rigidbody2D>();
        float x = Random.Range(-300f, 300f);
        float y = Random.Range(-500f, 500f);
        body.AddForce(new Vector2(x, y));
    }
    /// <summary>
    /// 随机设置飘带位置
    /// </summary>
    /// <param name="t"></param>
    void SetPosition(Transform t) {
        // The integer arguments give an integer. For a width of 1080, x falls between -540 and
        // 539.
        float x = Random.Range(-Screen.width / 2, Screen.width / 2);
        float y = Random.Range(-Screen.height / 2, Screen.height / 2);

        // Moves the point onto a screen edge of its quadrant. For example, x=200 and y=300 with
        // a=0 gives (540,300) on the right edge.
        if (x >= 0 && y >= 0) {
            int a = Random.Range(0, 2);
            if (a == 0) {
                x = Screen.width / 2;
            } else {
                y = Screen.height / 2;
            }
        } else if (x < 0 && y < 0) {
            int a = Random.Range(0, 2);
            if (a == 0) {
                x = -Screen.width / 2;
            } else {
                y = -Screen.height / 2;
            }
        } else if (x >= 0 && y <= 0) {
            int a = Random.Range(0, 2);
            if (a == 0) {
                x = Screen.width / 2;
            } else {
                y = -Screen.height / 2;
            }
        } else if (x < 0 && y > 0) {
            int a = Random.Range(0, 2);
            if (a == 0) {
                x = -Screen.width / 2;
            } else {
                y = Screen.height / 2;
            }
        }
        t.localPosition = new Vector3(x, y, 0);
    }
    /// <summary>
    /// 回收飘带，并清空list
    /// </summary>
    public void UnSpawn() {
        // The loop runs backwards so that removing an entry does not shift entries not yet
        // visited.
        for (int i = ribbonList.Count - 1; i >= 0; --i) {
            // The ribbon is despawned only if its pool still exists and still counts it as
            // spawned.
            if (PoolManager.Pools.ContainsKey(ribbonList[i].name) && PoolManager.Pools[ribbonList[i].name].IsSpawned(ribbonList[i])) {
                PoolManager.Pools[ribbonList[i].name].Despawn(ribbonList[i]);
            }
            if (ribbonList.Contains(ribbonList[i])) {
                ribbonList.Remove(ribbonList[i]);
            }
        }
    }
    /// <summary>
    /// 销毁飘带对象池及ribbons
    /// </summary>
    public void Dispose() {
        for (int i = 0; i < ribbon.Length; ++i) {
            if (PoolManager.Pools.ContainsKey(ribbon[i].name)) {
                PoolManager.Pools.Destroy(ribbon[i].name);
            }
        }
        // A null array makes Create stop, and it makes inst call InitArray again.
        ribbon = null;
        ribbonList.Clear();
    }
}
