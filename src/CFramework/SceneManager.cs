/*
 * Loads one or more scenes asynchronously on a coroutine and reports one progress value from 0 to
 * 1. Scene loading fills the first 70% and the cache manager's asset preloading fills the
 * remaining 30%. Preloads listed in the scene data are queued before any scene starts loading. The
 * first scene replaces all open scenes and any later ones are added on top of it. isLoadingScene
 * stays true for the whole run, and finishCb is called last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// Describes one scene change: sceneNames[0] becomes the active scene, the remaining names load
/// additively, and the three asset lists are queued for preload.
/// </summary>
public class SceneData
{
	public List<string> sceneNames = new List<string>();
	public List<string> requirePrefabs = new List<string>();
	public List<string> requireAudios = new List<string>();
	public List<string> requireUIs = new List<string>();

}

namespace CFramework
{
	public class SceneManager : ISceneManager, IBaseManager
	{
		/// <summary>
		/// Share of the reported progress given to scene loading; CACHE_PERCENT is the share for
		/// asset preloading, and the two add up to 1.
		/// </summary>
		const float SCENE_PERCENT = 0.7f;
		const float CACHE_PERCENT = 0.3f;

		public bool isLoadingScene = false;
		public ICacheManager cacheMgr;
		private SceneData currentScene;

		public SceneManager(ICacheManager cMgr)
		{
			cacheMgr = cMgr;
		}

		public void Init()
		{

		}

		public virtual bool IsInited()
		{
			return true;
		}


		/// <summary>
		/// Wraps the single name in a SceneData that has nothing to preload.
		/// </summary>
		public  void ChangeScene(string scene, Action<float> progressCb, Action finishCb)
		{   
			SceneData ss = new SceneData();
			ss.sceneNames.Add(scene);
			ss.requireAudios = new List<string>();
			ss.requirePrefabs = new List<string>();
			ss.requireUIs = new List<string>();


			this.ChangeScene(ss, progressCb, finishCb);
		}

		/// <summary>
		/// An empty list makes the coroutine throw when it reads sceneNames[0].
		/// </summary>
		public void ChangeScene(List<string> scenes, Action<float> progressCb, Action finishCb)
		{
			SceneData ss = new SceneData();
			for (int i = 0; i < scenes.Count; i++)
			{
				ss.sceneNames.Add(scenes[i]);
			}
			ss.requireAudios = new List<string>();
			ss.requirePrefabs = new List<string>();
			ss.requireUIs = new List<string>();

			this.ChangeScene(ss, progressCb, finishCb);
		}

		public void ChangeScene(SceneData scene, Action<float> progressCb, Action finishCb)
		{   
			// Returns at once; the work runs in a coroutine on SupportBehavior.inst, and
			// completion is reported only through finishCb.
			SupportBehavior.inst.StartCoroutine(RunLoadMutiScenes(scene, progressCb, finishCb));
		}

		private  IEnumerator RunLoadMutiScenes(SceneData scene, Action<float> progressCb, Action finishCb)
		{
			isLoadingScene = true;
			string activeSceneName = scene.sceneNames[0];
			// Preloads are queued before the scenes load, so the cache wait below covers them.
			AddPreLoadAssets(scene);

			AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(activeSceneName, LoadSceneMode.Single);
			while (op.isDone == false)
			{
				if (progressCb != null)
				{
                    // The first scene fills the first 1/count slot of the scene share; with 2
                    // scenes, op.progress 0.5 reports 0.5 * 0.5 * 0.7 = 0.175.
                    progressCb(op.progress * (1f / scene.sceneNames.Count) * SCENE_PERCENT);
                }
                yield return new WaitForFixedUpdate();
			}
            for (int i = 1; i < scene.sceneNames.Count; i++)
            {
                AsyncOperation op2 = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene.sceneNames[i], LoadSceneMode.Additive);
                while (op2.isDone == false)
                {
                    if (progressCb != null)
                    {
                        // Scene i's slot starts at i/count; with 2 scenes, i = 1 and op2.progress
                        // 0.5 give (0.5 + 0.25) * 0.7 = 0.525.
                        progressCb((i / (float)scene.sceneNames.Count + op2.progress * (1f/ scene.sceneNames.Count)) * SCENE_PERCENT);
                    }
                    yield return new WaitForFixedUpdate();
                }
            }

			// Waits for the preloads queued in AddPreLoadAssets, mapping cache progress into the
			// last 0.3; cache progress 0.5 reports 0.5 * 0.3 + 0.7 = 0.85.
			while (cacheMgr.IsLoadingAsset())
			{
				if (progressCb != null)
                {
                    progressCb(cacheMgr.GetLoadingProgress() * CACHE_PERCENT + SCENE_PERCENT);
                }
				yield return new WaitForFixedUpdate();
			}

			isLoadingScene = false;

			if (finishCb != null)
				finishCb();
		}

		/// <summary>
		/// Groups the scene's required asset names by type and hands them to the cache manager in
		/// one call; all three types are present even when their lists are empty.
		/// </summary>
		private void AddPreLoadAssets(SceneData scene)
		{
			Dictionary<eAssetType, List<string>> dict = new Dictionary<eAssetType, List<string>>();
			dict.Add(eAssetType.Audio, new List<string>());
			dict.Add(eAssetType.Prefab, new List<string>());
			dict.Add(eAssetType.UI, new List<string>());


			for (int i = 0; i < scene.requireAudios.Count; i++)
			{
				dict[eAssetType.Audio].Add(scene.requireAudios[i]);
			}

			for (int i = 0; i < scene.requirePrefabs.Count; i++)
			{
				dict[eAssetType.Prefab].Add(scene.requirePrefabs[i]);
			}

			for (int i = 0; i < scene.requireUIs.Count; i++)
			{
				dict[eAssetType.UI].Add(scene.requireUIs[i]);
			}

			Mgr.cacheMgr.PreLoadAssetBundle(dict);


		}

		public void Dispose()
		{

		}
	}

}
