// Stand-in for UnityEngine's built-in components: Camera, Canvas, RectTransformUtility, Renderer,
// SpriteRenderer, LineRenderer, ParticleSystem, AudioSource, AudioListener and Animation. They keep
// their state (nothing is drawn or heard); sounds and animations advance with the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredShading = 3 }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	/// <summary>Orthographic mapping: the screen's height (1280 px) spans 2*orthographicSize world units.</summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (var g in Engine.Live())
					if (g.CompareTag("MainCamera") && g.activeInHierarchy && g.GetComponent(typeof(Camera)) is Camera c && c.enabled) return c;
				return null;
			}
		}
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; }
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)Screen.width / Screen.height;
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
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Vector3 WorldToViewportPoint(Vector3 w) { Vector3 s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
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
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool pixelPerfect { get; set; }
		public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
		public Canvas rootCanvas { get { var c = this; for (var t = transform.parent; t != null; t = t.parent) if (t.GetComponent<Canvas>() is Canvas p) c = p; return c; } }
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
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint); }
	}

	/// <summary>Engine components with a per-frame step after Update, and a start when their object
	/// becomes active in the scene.</summary>
	internal interface ITick { void Tick(); void Activated(); }

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public Material material { get; set; }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return material == null ? new Material[0] : new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public int positionCount { get { return points.Length; } set { Array.Resize(ref points, Math.Max(0, value)); } }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
		public void SetPositions(Vector3[] positions) { positionCount = positions.Length; positions.CopyTo(points, 0); }
		public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, points.Length); Array.Copy(points, positions, n); return n; }
		public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0, 1));
		public float widthMultiplier { get; set; } = 1f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
	}

	/// <summary>Plays for main.duration (scaled time) unless looping; no particles are simulated.</summary>
	public class ParticleSystem : Component, ITick
	{
		[NonSerialized] bool playing;
		[NonSerialized] float t;
		internal float duration = 5f, lifetime = 5f, speed = 1f;
		internal bool loop = true, playOnAwake = true;
		internal Color color = Color.white;
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		public bool isPaused { get; private set; }
		public float time => t;
		public MainModule main => new MainModule(this);
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (var p in Family(withChildren)) { if (!p.isPaused) p.t = 0; p.playing = true; p.isPaused = false; }
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in Family(withChildren)) { p.playing = false; p.isPaused = false; p.t = 0; } }
		public void Pause(bool withChildren = true) { foreach (var p in Family(withChildren)) { p.playing = false; p.isPaused = true; } }
		public void Clear(bool withChildren = true) { }
		public void Simulate(float time, bool withChildren = true) { foreach (var p in Family(withChildren)) p.t = time; }
		IEnumerable<ParticleSystem> Family(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		void ITick.Tick()
		{
			if (!playing) return;
			t += Time.deltaTime * speed;
			if (!loop && t >= duration + lifetime) playing = false;
		}
		void ITick.Activated() { if (playOnAwake && !playing) Play(false); }

		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float v) { return new MinMaxCurve(v); }
		}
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
			public float duration { get { return ps.duration; } set { ps.duration = value; } }
			public bool loop { get { return ps.loop; } set { ps.loop = value; } }
			public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
			public MinMaxCurve startLifetime { get { return ps.lifetime; } set { ps.lifetime = value.constant; } }
			public float simulationSpeed { get { return ps.speed; } set { ps.speed = value; } }
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	/// <summary>Keeps the playing state for the clip's length (unscaled) and logs "Sound: name" when
	/// a clip starts unmuted.</summary>
	public class AudioSource : Behaviour, ITick
	{
		[NonSerialized] bool playing;
		[NonSerialized] float t;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public bool isPlaying => playing;
		public float time { get { return t; } set { t = value; } }
		public void Play()
		{
			if (clip == null) return;
			playing = true; t = 0;
			Announce(clip);
		}
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c != null) Announce(c); }
		public void Stop() { playing = false; t = 0; }
		public void Pause() { playing = false; }
		public void UnPause() { if (clip != null) playing = true; }
		void Announce(AudioClip c) { if (!mute && !AudioListener.pause) Debug.Log("Sound: " + c.name); }
		void ITick.Tick()
		{
			if (!playing || clip == null) return;
			t += Time.unscaledDeltaTime * pitch;
			if (t >= clip.length) { if (loop) t = clip.length > 0 ? t % clip.length : 0; else { playing = false; t = 0; } }
		}
		void ITick.Activated() { if (playOnAwake && clip != null && !playing) Play(); }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationState
	{
		internal AnimationClip c;
		internal float last;
		public string name { get; internal set; }
		public AnimationClip clip => c;
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length => c.length;
		public float normalizedTime { get { return length > 0 ? time / length : 1f; } set { time = value * length; } }
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>Legacy Animation: plays named clips on scaled time and sends each clip event (its
	/// function, with its parameter if any) to this object when the clip time passes it. In a prefab:
	/// "clips":[{"name","length","loop","events":[{"time","function","param"}]}], "clip":"name",
	/// "playAutomatically".</summary>
	public class Animation : Behaviour, ITick, IEnumerable
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] internal string clipName;
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] AnimationState current;
		public bool playAutomatically = true;
		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get { return GetClip(clipName); } set { if (value != null) { clipName = value.name; State(value.name, value); } else clipName = null; } }
		public bool isPlaying => current != null && current.enabled;
		public bool IsPlaying(string name) { return current != null && current.enabled && current.name == name; }
		public int GetClipCount() { return Names().Count; }
		public AnimationState this[string name] => State(name, null);
		public AnimationClip GetClip(string name) { return name == null ? null : State(name, null)?.c; }
		public void AddClip(AnimationClip c, string newName) { State(newName, c).c = c; }
		public void RemoveClip(string name) { states.Remove(name); clips.RemoveAll(c => c != null && c.name == name); }
		public IEnumerator GetEnumerator() { foreach (var n in Names()) yield return State(n, null); }

		List<string> Names() { var l = new List<string>(states.Keys); foreach (var c in clips) if (c != null && !l.Contains(c.name)) l.Add(c.name); return l; }
		AnimationState State(string name, AnimationClip c)
		{
			if (states.TryGetValue(name, out var s)) return s;
			c = c ?? clips.Find(x => x != null && x.name == name);
			if (c == null) return null;
			return states[name] = new AnimationState { c = c, name = name, wrapMode = c.wrapMode };
		}

		public bool Play() { return clipName != null && Play(clipName); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = State(animation, null);
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			if (current != null && current != s) current.enabled = false;
			current = s;
			s.time = 0; s.last = -1e-6f; s.enabled = true;
			return true;
		}
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }
		public void Stop() { if (current != null) current.enabled = false; current = null; }
		public void Stop(string name) { if (current != null && current.name == name) Stop(); }
		public void Rewind() { if (current != null) current.time = 0; }
		public void Sample() { }

		void ITick.Activated() { if (playAutomatically && clipName != null && !isPlaying) Play(); }
		void ITick.Tick()
		{
			var s = current;
			if (s == null || !s.enabled) return;
			float len = s.length, next = s.time + Time.deltaTime * s.speed;
			WrapMode wm = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
			bool end = next >= len;
			if (end && wm != WrapMode.Loop && wm != WrapMode.PingPong && wm != WrapMode.ClampForever) next = len;
			Fire(s, s.last, Math.Min(next, len));
			if (end && (wm == WrapMode.Loop || wm == WrapMode.PingPong) && len > 0)
			{
				next %= len;
				Fire(s, -1e-6f, next);
			}
			s.time = next; s.last = next;
			if (end && current == s && wm != WrapMode.Loop && wm != WrapMode.PingPong && wm != WrapMode.ClampForever) { s.enabled = false; current = null; }
		}
		void Fire(AnimationState s, float from, float to)
		{
			foreach (var e in s.c.eventList)
				if (e.time > from && e.time <= to && current == s && !destroyed)
				{
					object arg = e.stringParameter ?? (object)(e.floatParameter != 0 ? e.floatParameter : (object)null);
					if (Engine.Send(go, e.functionName, arg) == 0) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + s.name + "' has no receiver!");
				}
		}
	}
}
