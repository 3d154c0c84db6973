// Stand-in for PathologicalGames' PoolManager: the pools by name (PoolManager.Pools), SpawnPool (a
// component that lists itself under its poolName while it lives), and PrefabPool (one prefab and its
// copies). Spawn hands out an active copy, reusing a despawned one first; Despawn hides a copy and
// takes it back under the pool. Written from the game's calls: Pools[name], ContainsKey, Create,
// Destroy, DestroyAll, CreatePrefabPool, Spawn(prefabName), IsSpawned, Despawn.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

		static PoolManager()
		{
			Engine.OnReset += () => Pools.Clear();
		}
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		/// <summary>Throws KeyNotFoundException for a name with no pool.</summary>
		public SpawnPool this[string poolName] { get { return pools[poolName]; } }

		public bool ContainsKey(string poolName)
		{
			return pools.ContainsKey(poolName);
		}

		/// <summary>A new pool on a new root GameObject named poolName + "Pool".</summary>
		public SpawnPool Create(string poolName)
		{
			var go = new GameObject(poolName + "Pool");
			var pool = go.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			Add(pool);
			return pool;
		}

		/// <summary>Destroys the pool's GameObject and every copy it made; false if there is no such pool.</summary>
		public bool Destroy(string poolName)
		{
			SpawnPool pool;
			if (!pools.TryGetValue(poolName, out pool)) return false;
			pools.Remove(poolName);
			pool.DestroyCopies();
			if (pool != null) Object.Destroy(pool.gameObject);
			return true;
		}

		public void DestroyAll()
		{
			foreach (string name in new List<string>(pools.Keys)) Destroy(name);
		}

		internal void Add(SpawnPool pool)
		{
			SpawnPool old;
			if (pools.TryGetValue(pool.poolName, out old) && old != null && old != pool)
				Debug.LogError("PoolManager: a pool named " + pool.poolName + " already exists");
			else
				pools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool cur;
			if (pool.poolName != null && pools.TryGetValue(pool.poolName, out cur) && ReferenceEquals(cur, pool))
				pools.Remove(pool.poolName);
		}

		internal void Clear()
		{
			pools.Clear();
		}
	}

	public class PrefabPool
	{
		public Transform prefab;
		internal readonly List<Transform> spawned = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		/// <summary>The name in PoolManager.Pools.</summary>
		public string poolName = "";
		readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
			DestroyCopies();
		}

		public PrefabPool CreatePrefabPool(PrefabPool prefabPool)
		{
			if (GetPrefabPool(prefabPool.prefab.name) == null) prefabPools.Add(prefabPool);
			return prefabPool;
		}

		PrefabPool GetPrefabPool(string prefabName)
		{
			for (int i = 0; i < prefabPools.Count; i++)
				if (prefabPools[i].prefab != null && prefabPools[i].prefab.name == prefabName) return prefabPools[i];
			return null;
		}

		/// <summary>An active copy of the prefab of that name under this pool (a despawned one if any); null without such a prefab.</summary>
		public Transform Spawn(string prefabName)
		{
			PrefabPool pp = GetPrefabPool(prefabName);
			if (pp == null)
			{
				Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
				return null;
			}
			pp.despawned.RemoveAll(t => t == null);
			Transform inst;
			if (pp.despawned.Count > 0)
			{
				inst = pp.despawned[0];
				pp.despawned.RemoveAt(0);
			}
			else
			{
				inst = Object.Instantiate(pp.prefab.gameObject).transform;
				inst.name = pp.prefab.name;
				inst.SetParent(transform, false);
			}
			pp.spawned.Add(inst);
			inst.gameObject.SetActive(true);
			return inst;
		}

		public bool IsSpawned(Transform instance)
		{
			for (int i = 0; i < prefabPools.Count; i++)
				if (prefabPools[i].spawned.Contains(instance)) return true;
			return false;
		}

		/// <summary>Hides a spawned copy and puts it back under the pool for reuse.</summary>
		public void Despawn(Transform instance)
		{
			for (int i = 0; i < prefabPools.Count; i++)
			{
				PrefabPool pp = prefabPools[i];
				if (!pp.spawned.Remove(instance)) continue;
				if (instance == null) return;
				pp.despawned.Add(instance);
				instance.gameObject.SetActive(false);
				instance.SetParent(transform, false);
				return;
			}
			Debug.LogWarning("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned here");
		}

		internal void DestroyCopies()
		{
			foreach (PrefabPool pp in prefabPools)
			{
				foreach (Transform t in pp.spawned) if (t != null) Object.Destroy(t.gameObject);
				foreach (Transform t in pp.despawned) if (t != null) Object.Destroy(t.gameObject);
				pp.spawned.Clear();
				pp.despawned.Clear();
			}
		}
	}
}
