/*
 * Spawns effects from PathologicalGames pools under the game root panel's effect root. CreateEffAt
 * creates a pool named after the effect on its first use, spawns an instance, then parents,
 * scales, places and rotates it. It also records the instance in list and schedules AutoDestroy.
 * FixedUpdate removes inactive entries from list. UnSpawnEffect deactivates every ParticleSystem
 * object under the effect root, whether or not this component spawned it. Start must run before
 * CreateEffAt, because it creates list and finds the root panel.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class EffectCom : MonoBehaviour
{
    private List<Transform> list;
    private bool finishCreateEff;
    // Use this for initialization

    GameRootPanel gameRootPanel;
    void Start()
    {
        list = new List<Transform>();

        gameRootPanel = Mgr.uiMgr.Get<GameRootPanel>();
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].gameObject.activeSelf)
            {
                list.Remove(list[i]);
            }
        }
    }

    private void OnEnable()
    {
    }

    public void UnSpawnEffect()
    {
        // Gathers particle systems from the whole shared effect root, so calling it from any ball
        // hides effects spawned by all balls.
        var t = gameRootPanel.m_panel.effectRoot.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < t.Length; i++)
        {
            t[i].gameObject.SetActive(false);
        }
    }

    public Transform CreateEffAt(GameObject prefab, Transform parent, Vector3 point, Vector3 rotate, string name, float autoDestroySec = 1f)
    {
        if (finishCreateEff)
        {
            finishCreateEff = true;
            return null;
        }

        Transform t = null;

        // Pools are keyed by name, and prefab is used only when the pool is first created. Later
        // calls with the same name spawn the original prefab and ignore the argument passed in.
        if (!PoolManager.Pools.ContainsKey(name))
        {
            var spawnPool = PoolManager.Pools.Create(name);

            spawnPool.CreatePrefabPool(new PrefabPool(prefab.transform));
            t = spawnPool.Spawn(name);
            list.Add(t);
            t.gameObject.SetActive(true);
            t.SetParent(gameRootPanel.m_panel.effectRoot);
            t.localScale = Vector3.one;
            t.name = name;
            t.position = point;
            t.localRotation = Quaternion.Euler(rotate);

        }
        else
        {
            t = PoolManager.Pools[name].Spawn(name);
            list.Add(t);
            t.SetParent(gameRootPanel.m_panel.effectRoot);
            t.localScale = Vector3.one;
            t.localRotation = Quaternion.Euler(rotate);
            var go = t.gameObject;
            go.name = name;
            go.SetActive(true);
            go.transform.position = point;

        }
        // Every spawned effect is scheduled to go away after autoDestroySec, which is 1 second by
        // default, so callers don't need to clean it up.
        t.gameObject.AutoDestroy(autoDestroySec);



        return t;
    }


}
