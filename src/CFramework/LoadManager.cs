using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace CFramework
{
	/// <summary>
	/// Downloads files to disk and loads local files as assets, through web requests run as
	/// coroutines on SupportBehavior. Batches run one item after another; the first error stops a
	/// batch. Stop* stops the load that an url or path belongs to (its whole batch).
	/// </summary>
	public class LoadManager : ILoadManager
	{
		private class Job
		{
			public List<string> keys;
			public Coroutine co;
		}

		private readonly Dictionary<string, Job> jobs = new Dictionary<string, Job>();

		public void Init() { jobs.Clear(); }

		public bool IsInited()
		{
			return SupportBehavior.inst != null;
		}

		public void Dispose()
		{
			foreach (string k in new List<string>(jobs.Keys))
				Stop(k);
		}

		/// <summary>
		/// A request for the url whose download handler suits the asset type.
		/// </summary>
		public static UnityWebRequest CreateRequest(string url, eAssetType type)
		{
			UnityWebRequest req = new UnityWebRequest(url);
			switch (type)
			{
				case eAssetType.Texture: req.downloadHandler = new DownloadHandlerTexture(true); break;
				case eAssetType.Audio: req.downloadHandler = new DownloadHandlerAudioClip(url, AudioType.WAV); break;
				case eAssetType.AssetBundle: req.downloadHandler = new DownloadHandlerAssetBundle(url, 0); break;
				default: req.downloadHandler = new DownloadHandlerBuffer(); break;
			}
			return req;
		}

		/// <summary>
		/// The loaded asset: Texture2D, AudioClip, AssetBundle, a string for text types, else bytes.
		/// </summary>
		public static object GetContent(UnityWebRequest req, eAssetType type)
		{
			switch (type)
			{
				case eAssetType.Texture: return DownloadHandlerTexture.GetContent(req);
				case eAssetType.Audio: return DownloadHandlerAudioClip.GetContent(req);
				case eAssetType.AssetBundle: return DownloadHandlerAssetBundle.GetContent(req);
				case eAssetType.Text:
				case eAssetType.Localization: return req.downloadHandler.text;
				default: return req.downloadHandler.data;
			}
		}

		/// <summary>
		/// Sends req, reporting progress each frame and 1 at the end, then hands it to done.
		/// </summary>
		public static IEnumerator Send(UnityWebRequest req, Action<float> progressCb, Action<UnityWebRequest> done)
		{
			var op = req.SendWebRequest();
			while (!op.isDone)
			{
				if (progressCb != null) progressCb(op.progress);
				yield return null;
			}
			if (progressCb != null) progressCb(1f);
			if (done != null) done(req);
		}

		public void LoadFromWeb(string url, string savePath, Action<float> progressCb, Action<string> cb, Action<string> errCb)
		{
			Begin(new List<string> { url }, null, new List<string> { savePath }, progressCb, r => { if (cb != null) cb((string)r[0]); }, errCb);
		}

		/// <summary>
		/// cb gets the save paths.
		/// </summary>
		public void LoadFromWeb(List<string> url, List<string> savePath, Action<float> progressCb, Action<List<string>> cb, Action<string> errCb)
		{
			Begin(url, null, savePath, progressCb, r => { if (cb != null) cb(r.ConvertAll(o => (string)o)); }, errCb);
		}

		public void StopLoadFromWeb(string url) { Stop(url); }
		public void StopLoadFromWeb(List<string> url) { url.ForEach(Stop); }

		public void LoadFromLocal(string path, eAssetType type, Action<float> progressCb, Action<object> cb, Action<string> errCb)
		{
			Begin(new List<string> { path }, new List<eAssetType> { type }, null, progressCb, r => { if (cb != null) cb(r[0]); }, errCb);
		}

		public void LoadFromLocal(List<string> paths, List<eAssetType> types, Action<float> progressCb, Action<List<object>> cb, Action<string> errCb)
		{
			Begin(paths, types, null, progressCb, cb, errCb);
		}

		public void StopLoadFromLocal(string url) { Stop(url); }
		public void StopLoadFromLocal(List<string> url) { url.ForEach(Stop); }

		private void Begin(List<string> keys, List<eAssetType> types, List<string> savePaths, Action<float> progressCb, Action<List<object>> cb, Action<string> errCb)
		{
			Job job = new Job { keys = new List<string>(keys) };
			foreach (string k in job.keys)
				jobs[k] = job;
			job.co = SupportBehavior.inst.StartCoroutine(Run(job, types, savePaths, progressCb, cb, errCb));
		}

		private IEnumerator Run(Job job, List<eAssetType> types, List<string> savePaths, Action<float> progressCb, Action<List<object>> cb, Action<string> errCb)
		{
			List<object> results = new List<object>();
			int n = job.keys.Count;
			for (int i = 0; i < n; i++)
			{
				// Downloads to disk take the raw bytes whatever the file holds.
				eAssetType type = savePaths != null ? eAssetType.UpdateFile : types[i];
				UnityWebRequest req = CreateRequest(job.keys[i], type);
				int index = i;
				yield return Send(req, p => { if (progressCb != null) progressCb((index + p) / n); }, null);
				if (!string.IsNullOrEmpty(req.error))
				{
					End(job);
					if (errCb != null) errCb(job.keys[i] + ": " + req.error);
					yield break;
				}
				if (savePaths != null)
				{
					string dir = Path.GetDirectoryName(savePaths[i]);
					if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
					File.WriteAllBytes(savePaths[i], req.downloadHandler.data);
					results.Add(savePaths[i]);
				}
				else
					results.Add(GetContent(req, type));
			}
			End(job);
			if (cb != null) cb(results);
		}

		private void End(Job job)
		{
			foreach (string k in job.keys)
			{
				Job j;
				if (jobs.TryGetValue(k, out j) && j == job)
					jobs.Remove(k);
			}
		}

		private void Stop(string key)
		{
			Job job;
			if (!jobs.TryGetValue(key, out job))
				return;
			End(job);
			if (job.co != null)
				SupportBehavior.inst.StopCoroutine(job.co);
		}
	}
}
