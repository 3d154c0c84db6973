using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace CFramework
{
	/// <summary>
	/// Loads assets by type and name: from Resources at "&lt;type&gt;/&lt;name&gt;" (e.g.
	/// eAssetType.Prefab, "coin" -> Resources "Prefab/coin"), or from the device at
	/// Application.persistentDataPath + "/&lt;type&gt;/&lt;name&gt;" through web requests.
	/// </summary>
	public class AssetManager : IAssetManager
	{
		private bool inited;

		public void Init() { inited = true; }
		public bool IsInited() { return inited; }
		public void Dispose() { inited = false; }

		public static string GetResourcePath(eAssetType type, string name)
		{
			return type + "/" + name;
		}

		public static string GetSDPath(eAssetType type, string name)
		{
			return Application.persistentDataPath + "/" + type + "/" + name;
		}

		/// <summary>
		/// Returns null, with a warning, when no such resource exists.
		/// </summary>
		public T LoadFromResource<T>(eAssetType type, string name) where T : UnityEngine.Object
		{
			T asset = Resources.Load<T>(GetResourcePath(type, name));
			if (asset == null)
				Debug.LogWarning("Resource not found: " + GetResourcePath(type, name) + " (" + typeof(T).Name + ")");
			return asset;
		}

		/// <summary>
		/// The finished request goes to callback, error included; progress runs 0..1.
		/// </summary>
		public void LoadFromSD(eAssetType type, string name, Action<UnityWebRequest> callback, Action<float> progressCb)
		{
			SupportBehavior.inst.StartCoroutine(LoadManager.Send(LoadManager.CreateRequest(GetSDPath(type, name), type), progressCb, callback));
		}

		private void LoadContentFromSD<T>(eAssetType type, string name, Action<T> callback, Action<float> progressCb) where T : class
		{
			// A failed load hands null to the callback.
			LoadFromSD(type, name, req => callback(string.IsNullOrEmpty(req.error) ? LoadManager.GetContent(req, type) as T : null), progressCb);
		}

		public void LoadTextureFromSD(string name, Action<Texture2D> callback, Action<float> progressCb)
		{
			LoadContentFromSD(eAssetType.Texture, name, callback, progressCb);
		}

		public void LoadAssetBundleFromSD(string name, Action<AssetBundle> callback, Action<float> progressCb)
		{
			LoadContentFromSD(eAssetType.AssetBundle, name, callback, progressCb);
		}

		public void LoadAudioFromSD(string name, Action<AudioClip> callback, Action<float> progressCb)
		{
			LoadContentFromSD(eAssetType.Audio, name, callback, progressCb);
		}

		public void LoadTxtFromSD(string name, Action<string> callback, Action<float> progressCb)
		{
			LoadContentFromSD(eAssetType.Text, name, callback, progressCb);
		}
	}
}
