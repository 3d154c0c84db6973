using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CFramework
{
	/// <summary>
	/// Keeps preloaded resources by lower-case name. Preloading runs as a coroutine loading at most
	/// Const.MAX_LOAD resources a frame; progress counts the resources queued since the cache was
	/// last idle.
	/// </summary>
	public class CacheManager : ICacheManager
	{
		private IAssetManager assetMgr;
		private readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		private readonly Queue<KeyValuePair<eAssetType, string>> queue = new Queue<KeyValuePair<eAssetType, string>>();
		private int queued;
		private int loaded;
		private bool loading;

		public CacheManager(IAssetManager _assetMgr)
		{
			assetMgr = _assetMgr;
		}

		public void Init() { Dispose(); }
		public bool IsInited() { return assetMgr.IsInited(); }

		public void Dispose()
		{
			cache.Clear();
			queue.Clear();
			queued = loaded = 0;
		}

		public void PreLoadAssetBundle(Dictionary<eAssetType, List<string>> resources)
		{
			foreach (var kv in resources)
			{
				foreach (string name in kv.Value)
				{
					queue.Enqueue(new KeyValuePair<eAssetType, string>(kv.Key, name));
					queued++;
				}
			}
			if (queue.Count > 0 && !loading)
			{
				loading = true;
				SupportBehavior.inst.StartCoroutine(LoadQueue());
			}
		}

		private IEnumerator LoadQueue()
		{
			while (queue.Count > 0)
			{
				for (int i = 0; i < Const.MAX_LOAD && queue.Count > 0; i++)
				{
					var item = queue.Dequeue();
					// UI prefabs are stored under lower-case names, as UIManager asks for them.
					string name = item.Key == eAssetType.UI ? item.Value.ToLower() : item.Value;
					Object asset = assetMgr.LoadFromResource<Object>(item.Key, name);
					if (asset != null)
						cache[item.Value.ToLower()] = asset;
					loaded++;
				}
				yield return null;
			}
			loading = false;
			queued = loaded = 0;
		}

		public Object GetResource(string name)
		{
			Object asset;
			return cache.TryGetValue(name.ToLower(), out asset) ? asset : null;
		}

		public void UnLoadResource(string name)
		{
			cache.Remove(name.ToLower());
		}

		public bool IsLoadingAsset()
		{
			return queue.Count > 0 || loading;
		}

		public float GetLoadingProgress()
		{
			return queued == 0 ? 1f : (float)loaded / queued;
		}
	}
}
