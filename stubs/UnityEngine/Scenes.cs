// Stand-in for UnityEngine.SceneManagement. There are no scene files: a scene named N is one
// GameObject "N" carrying the MonoBehaviour class N. Loading (Single) first destroys every root
// object that DontDestroyOnLoad did not keep. Loads requested during a frame happen at the start
// of the next one.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (ScriptType(sceneName) == null)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			var op = new AsyncOperation { prog = 0.9f };
			pending.Add((sceneName, mode, op));
			return op;
		}

		static Type ScriptType(string name) { Type t = Resources.TypeByName(name); return t != null && typeof(MonoBehaviour).IsAssignableFrom(t) ? t : null; }

		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				var p = pending[0];
				pending.RemoveAt(0);
				LoadNow(p.name, p.mode);
				p.op.Finish();
			}
		}

		internal static void LoadNow(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single) Engine.UnloadScene();
			if (ScriptType(name) == null) Debug.LogError("Scene '" + name + "' has no MonoBehaviour class of that name.");
			else new GameObject(name).AddComponent(ScriptType(name));
		}

		internal static void Reset() { pending.Clear(); }
	}
}
