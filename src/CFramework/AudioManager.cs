using System.Collections.Generic;
using UnityEngine;

namespace CFramework
{
	/// <summary>
	/// Plays clips loaded by name from Resources Audio/&lt;name&gt;, on AudioSources under a
	/// DontDestroyOnLoad object: one looping music source, one shared sound source, and a
	/// throw-away source per auto-destroyed sound. While disabled nothing plays.
	/// </summary>
	public class AudioManager : IAudioManager
	{
		private IAssetManager assetMgr;
		private GameObject root;
		private AudioSource music;
		private AudioSource sound;
		private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
		private float vol = 1f;
		private bool enable = true;
		private bool musicOn;

		public AudioManager(IAssetManager _assetMgr)
		{
			assetMgr = _assetMgr;
		}

		public void Init()
		{
			root = new GameObject("AudioManager");
			Object.DontDestroyOnLoad(root);
			music = root.AddComponent<AudioSource>();
			music.loop = true;
			sound = root.AddComponent<AudioSource>();
			SetVol(vol);
		}

		public bool IsInited()
		{
			return root != null;
		}

		public void Dispose()
		{
			if (root != null)
				Object.Destroy(root);
			clips.Clear();
		}

		private AudioClip GetClip(string name)
		{
			AudioClip clip;
			if (!clips.TryGetValue(name, out clip) || clip == null)
				clips[name] = clip = assetMgr.LoadFromResource<AudioClip>(eAssetType.Audio, name);
			return clip;
		}

		/// <summary>
		/// The clip is set even while disabled, so enabling later starts it.
		/// </summary>
		public void PlayMusic(string name)
		{
			music.clip = GetClip(name);
			musicOn = true;
			if (enable && music.clip != null)
				music.Play();
		}

		public void StopMusic(string name)
		{
			if (music.clip != null && music.clip.name == name)
			{
				musicOn = false;
				music.Stop();
			}
		}

		/// <summary>
		/// An auto-destroyed sound gets its own source, removed once the clip has played; otherwise
		/// the shared sound source plays it over whatever it is playing.
		/// </summary>
		public void PlaySound(string name, bool autoDestroy = true)
		{
			if (!enable)
				return;
			AudioClip clip = GetClip(name);
			if (clip == null)
				return;
			if (!autoDestroy)
			{
				sound.PlayOneShot(clip, vol);
				return;
			}
			GameObject go = new GameObject("Sound_" + name);
			go.transform.SetParent(root.transform, false);
			AudioSource src = go.AddComponent<AudioSource>();
			src.clip = clip;
			src.volume = vol;
			src.Play();
			Object.Destroy(go, clip.length);
		}

		public void SetVol(float v)
		{
			vol = Mathf.Clamp01(v);
			music.volume = vol;
			sound.volume = vol;
		}

		public float GetVol()
		{
			return vol;
		}

		/// <summary>
		/// Disabling stops every sound and the music; enabling resumes music that was playing.
		/// </summary>
		public void SetEnable(bool flag)
		{
			enable = flag;
			if (!flag)
				foreach (AudioSource src in root.GetComponentsInChildren<AudioSource>())
					src.Stop();
			else if (musicOn && music.clip != null && !music.isPlaying)
				music.Play();
		}
	}
}
