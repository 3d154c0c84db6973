// Stand-in for UnityEngine's built-in components: Camera, Canvas, RectTransformUtility, Renderer,
// SpriteRenderer, LineRenderer, ParticleSystem, AudioSource, AudioListener and Animation. They keep
// their state (nothing is drawn or heard); sounds and animations advance with the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0 }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	/// <summary>Orthographic mapping: the screen's height (1280 px) spans 2*orthographicSize world units.</summary>
	public class Camera : Behaviour
	{
		internal static readonly List<Camera> all = new List<Camera>();
		internal override void OnAttach() { all.RemoveAll(c => c.destroyed); all.Add(this); }
		/// <summary>The first enabled camera in the scene on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (var c in all)
					if (!c.destroyed && c.go.inScene && c.isEnabled && c.go.CompareTag("MainCamera") && c.go.activeInHierarchy) return c;
				return null;
			}
		}
		/// <summary>
		/// Unity makes a new camera perspective (orthographic false), but here it starts
		/// orthographic, and ScreenToWorldPoint and WorldToScreenPoint use the orthographic mapping
		/// whatever this flag says.
		/// </summary>
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		float UnitsPerPixel => 2f * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3(l.x / UnitsPerPixel + Screen.width / 2f, l.y / UnitsPerPixel + Screen.height / 2f, l.z);
		}
	}

	/// <summary>A root canvas in ScreenSpaceCamera mode is sized to the screen (through its
	/// CanvasScaler) and scaled so that its height spans the camera's 2*orthographicSize.</summary>
	public class Canvas : Behaviour, ITick
	{
		RenderMode mode;
		Camera cam;
		float plane = 100f;
		public RenderMode renderMode { get { return mode; } set { mode = value; Drive(); } }
		public Camera worldCamera { get { return cam; } set { cam = value; Drive(); } }
		public float planeDistance { get { return plane; } set { plane = value; Drive(); } }
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
		public float scaleFactor => GetComponent<UI.CanvasScaler>()?.Factor() ?? 1f;
		void ITick.Tick() { Drive(); }
		void ITick.Activated() { Drive(); }
		void Drive()
		{
			if (go == null || !go.inScene || mode == RenderMode.WorldSpace || !isRootCanvas) return;
			var rt = (RectTransform)transform;
			float f = scaleFactor;
			rt.sizeDelta = new Vector2(Screen.width / f, Screen.height / f);
			if (renderMode == RenderMode.ScreenSpaceCamera && Object.Alive(worldCamera))
			{
				float s = 2f * worldCamera.orthographicSize / rt.sizeDelta.y;
				rt.localScale = new Vector3(s, s, s);
				if (!worldCamera.transform.IsChildOf(transform))
				{
					Transform cam = worldCamera.transform;
					rt.position = cam.position + cam.forward * planeDistance;
					rt.rotation = cam.rotation;
				}
			}
			else { rt.localScale = Vector3.one; rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }
		}
	}

	public static class RectTransformUtility
	{
		static Vector3 ScreenToWorld(Camera cam, Vector2 p) { return cam == null ? (Vector3)p : cam.ScreenToWorldPoint(new Vector3(p.x, p.y, 0)); }
		/// <summary>The screen point's ray through cam meets the rect's plane at this local point.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			bool ok = ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 w);
			localPoint = ok ? (Vector2)rect.InverseTransformPoint(w) : Vector2.zero;
			return ok;
		}
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			Vector3 o = ScreenToWorld(cam, screenPoint), dir = cam == null ? Vector3.forward : cam.transform.forward, n = rect.forward;
			float den = Vector3.Dot(dir, n);
			worldPoint = Vector3.zero;
			if (Mathf.Abs(den) < 1e-6f) return false;
			worldPoint = o + dir * (Vector3.Dot(rect.position - o, n) / den);
			return true;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 l) && rect.rect.Contains(l);
		}
	}

	/// <summary>Engine components with a per-frame step after Update, and a start when their object
	/// becomes active in the scene.</summary>
	internal interface ITick { void Tick(); void Activated(); }

	public class Renderer : Component
	{
		public int sortingOrder { get; set; }
		/// <summary>
		/// This is a plain property here, while Unity's Renderer.material getter hands back an
		/// instance of the shared material.
		/// </summary>
		public Material material { get; set; }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public int positionCount { get { return points.Length; } set { Array.Resize(ref points, Math.Max(0, value)); } }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public void SetPositions(Vector3[] positions) { positionCount = positions.Length; positions.CopyTo(points, 0); }
		public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0, 1));
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
	}

	/// <summary>Plays for main.duration (scaled time) unless looping; no particles are simulated.</summary>
	public class ParticleSystem : Component, ITick
	{
		[NonSerialized] bool playing;
		[NonSerialized] float t;
		internal float duration = 5f, lifetime = 5f, speed = 1f;
		internal bool loop = true, playOnAwake = true;
		internal Color color = Color.white;
		public MainModule main => new MainModule(this);
		/// <summary>
		/// The argument has no default here, unlike Unity's Play(bool withChildren = true), so a
		/// bare Play() cannot be called on this stub.
		/// </summary>
		public void Play(bool withChildren)
		{
			foreach (var p in Family(withChildren)) { p.t = 0; p.playing = true; }
		}
		IEnumerable<ParticleSystem> Family(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		void ITick.Tick()
		{
			if (!playing) return;
			t += Time.deltaTime * speed;
			if (!loop && t >= duration + lifetime) playing = false;
		}
		void ITick.Activated() { if (playOnAwake && !playing) Play(false); }

		public struct MinMaxGradient
		{
			public Color color;
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
		}
		/// <summary>Writes through to its ParticleSystem, as Unity's module does.</summary>
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxGradient startColor { get { return ps.color; } set { ps.color = value.color; } }
		}
	}

	/// <summary>Keeps the playing state for the clip's length (unscaled) and logs "Sound: name" when
	/// a clip starts.</summary>
	public class AudioSource : Behaviour, ITick
	{
		[NonSerialized] bool playing;
		[NonSerialized] float t;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying => playing;
		public void Play()
		{
			if (clip == null) return;
			playing = true; t = 0;
			Announce(clip);
		}
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c != null) Announce(c); }
		public void Stop() { playing = false; t = 0; }
		void Announce(AudioClip c) { Debug.Log("Sound: " + c.name); }
		void ITick.Tick()
		{
			if (!playing || clip == null) return;
			t += Time.unscaledDeltaTime;
			if (t >= clip.length) { if (loop) t = clip.length > 0 ? t % clip.length : 0; else { playing = false; t = 0; } }
		}
		void ITick.Activated() { if (playOnAwake && clip != null && !playing) Play(); }
	}

	internal sealed class AnimationState
	{
		internal AnimationClip clip;
		internal string name;
		internal float time, last;
		internal bool playing;
	}

	/// <summary>Legacy Animation: plays named clips on scaled time and sends each clip event (its
	/// function, with its parameter if any) to this object when the clip time passes it; a clip ends
	/// at its length unless it loops. In a prefab: "clips":[{"name","length","loop","events":[{"time",
	/// "function","param"}]}], "clip":"name", "playAutomatically".</summary>
	public class Animation : Behaviour, ITick
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] internal string clipName;
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] AnimationState current;
		public bool playAutomatically = true;
		public AnimationClip clip { get { return GetClip(clipName); } set { if (value != null) { clipName = value.name; State(value.name, value); } else clipName = null; } }
		public bool isPlaying => current != null && current.playing;
		public AnimationClip GetClip(string name) { return name == null ? null : State(name, null)?.clip; }
		public void AddClip(AnimationClip c, string newName) { State(newName, c).clip = c; }

		AnimationState State(string name, AnimationClip c)
		{
			if (states.TryGetValue(name, out var s)) return s;
			c = c ?? clips.Find(x => x != null && x.name == name);
			return c == null ? null : states[name] = new AnimationState { clip = c, name = name };
		}

		public bool Play() { return clipName != null && Play(clipName); }
		public bool Play(string animation)
		{
			var s = State(animation, null);
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			if (current != null) current.playing = false;
			current = s;
			s.time = 0; s.last = -1e-6f; s.playing = true;
			return true;
		}
		public void Stop() { if (current != null) current.playing = false; current = null; }

		void ITick.Activated() { if (playAutomatically && clipName != null && !isPlaying) Play(); }
		void ITick.Tick()
		{
			var s = current;
			if (s == null || !s.playing) return;
			float len = s.clip.length, next = s.time + Time.deltaTime;
			// Only WrapMode.Loop repeats here, and any other wrap mode stops at the clip's length,
			// whereas Unity plays PingPong back and forth and holds the last frame for
			// ClampForever.
			bool loop = s.clip.wrapMode == WrapMode.Loop, end = next >= len;
			Fire(s, s.last, Math.Min(next, len));
			if (end && loop && len > 0) { next %= len; Fire(s, -1e-6f, next); }
			s.time = s.last = next;
			if (end && !loop && current == s) Stop();
		}
		void Fire(AnimationState s, float from, float to)
		{
			foreach (var e in s.clip.eventList)
				if (e.time > from && e.time <= to && current == s && !destroyed && Engine.Send(go, e.functionName, e.parameter) == 0)
					Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + s.name + "' has no receiver!");
		}
	}
}
