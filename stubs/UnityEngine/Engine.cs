// Stand-in for the Unity engine's player loop (not an API of Unity itself): the scene's objects,
// script messages found by reflection, the frame order, coroutines, destruction at the end of the
// frame and scene loading. The host and the tests drive it through Engine.Boot/Step/Run/Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static string root;
		/// <summary>Folder holding Assets/: env UNITY_PROJECT_ROOT, else found by walking up from the
		/// current directory or the program's directory.</summary>
		public static string ProjectRoot
		{
			get { return root ?? (root = FindRoot()); }
			set { root = value; }
		}
		public static event Action OnReset;
		public static event Action OnTweenStep;
		public static event Action<string> OnLog;

		internal static bool loadingAsset;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> ticking = new List<Component>(); // ITick engine components
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Dictionary<Type, Handler>> methods = new Dictionary<string, Dictionary<Type, Handler>>();
		static double fixedAccum;

		static string FindRoot()
		{
			string env = Environment.GetEnvironmentVariable("UNITY_PROJECT_ROOT");
			if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return d.FullName;
			return Directory.GetCurrentDirectory();
		}

		// ---------------- host API ----------------
		public static void Boot(string firstScene)
		{
			Reset();
			SceneManagement.SceneManager.LoadNow(firstScene, SceneManagement.LoadSceneMode.Single);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>One frame: time and input, pending scene loads, fixed steps (FixedUpdate, physics,
		/// WaitForFixedUpdate), Start/Update, engine components (animations, particles, sounds,
		/// canvases, layout groups), coroutines, tweens, LateUpdate, WaitForEndOfFrame, destroys.</summary>
		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			SceneManagement.SceneManager.ProcessPending();
			// A script may change fixedDeltaTime inside a step (0 while paused); at most
			// maximumDeltaTime worth of steps run per frame, the rest is dropped.
			if (Time.fixedDeltaTime > 0f) fixedAccum += Time.deltaTime;
			for (int n = 0; Time.fixedDeltaTime > 0f && fixedAccum >= Time.fixedDeltaTime - 1e-6; n++)
			{
				if (n * Time.fixedDeltaTime >= Time.maximumDeltaTime) { fixedAccum = 0; break; }
				fixedAccum -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Broadcast("FixedUpdate");
				try { Physics2D.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Debug.LogException(e); }
				RunCoroutines(typeof(WaitForFixedUpdate));
				Time.inFixed = false;
			}
			var snap = behaviours.ToArray();
			foreach (var b in snap)
				if (!b.started && Alive(b) && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null); }
			Broadcast("Update");
			foreach (var c in ticking.ToArray()) if (Alive(c) && Enabled(c)) Guard(((ITick)c).Tick);
			RunCoroutines(null);
			if (OnTweenStep != null) Guard(OnTweenStep);
			Broadcast("LateUpdate");
			RunCoroutines(typeof(WaitForEndOfFrame));
			FlushDestroys();
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(g => g.destroyed);
			ticking.RemoveAll(c => c.destroyed);
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones too) without messages, resets time,
		/// input, scenes and the asset cache, and reseeds Random from the clock; then raises OnReset.</summary>
		public static void Reset()
		{
			foreach (var g in objects) MarkDestroyed(g);
			objects.Clear(); behaviours.Clear(); ticking.Clear(); coroutines.Clear(); destroyQueue.Clear();
			fixedAccum = 0;
			Time.Reset(); Input.Reset(); Random.Reset(); Resources.ClearCache(); Camera.all.Clear();
			SceneManagement.SceneManager.Reset();
			Application.Reset();
			OnReset?.Invoke();
		}

		/// <summary>Sends a message (e.g. OnApplicationFocus with a bool, OnApplicationQuit) to every
		/// live MonoBehaviour on an active object.</summary>
		public static void SendAll(string msg, object arg)
		{
			foreach (var b in behaviours.ToArray()) if (Alive(b) && b.go.activeInHierarchy) Call(b, msg, arg);
		}

		// ---------------- internals used by the stand-in ----------------
		internal static void Log(string line)
		{
			Console.Out.WriteLine(line);
			OnLog?.Invoke(line);
		}

		static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
		static bool Alive(Object o) { return !o.destroyed; }

		internal static void Register(GameObject g) { g.inScene = true; objects.Add(g); }
		internal static IEnumerable<GameObject> Live() { foreach (var g in objects.ToArray()) if (!g.destroyed) yield return g; }
		internal static List<GameObject> Roots() { return objects.FindAll(g => !g.destroyed && g.tr.parentT == null); }
		internal static List<Object> Find(Type t)
		{
			var l = new List<Object>();
			foreach (var g in objects)
			{
				if (g.destroyed) continue;
				if (t.IsInstanceOfType(g) && g.activeInHierarchy) l.Add(g);
				foreach (var c in g.components) if (t.IsInstanceOfType(c) && !c.destroyed && g.activeInHierarchy) l.Add(c);
			}
			return l;
		}

		/// <summary>A component joined a scene object: register it and wake it if the object is active.</summary>
		internal static void AddBehaviour(Component c)
		{
			Track(c);
			if (c.go.activeInHierarchy) Wake(c);
		}
		internal static void Track(Component c)
		{
			if (c is ITick) ticking.Add(c);
			if (c is MonoBehaviour b) behaviours.Add(b);
		}

		static bool Enabled(Component c) { return c.go.activeInHierarchy && (!(c is Behaviour b) || b.isEnabled); }

		static void Wake(Component c)
		{
			if (!(c is MonoBehaviour b))
			{
				if (c is ITick t && Enabled(c)) Guard(t.Activated);
				return;
			}
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (b.isEnabled && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable", null);
		}

		/// <summary>The object's activeInHierarchy changed: Awake/OnEnable or OnDisable down the tree.</summary>
		internal static void SetTreeActive(GameObject g, bool on)
		{
			foreach (var c in g.components.ToArray())
				if (on && !c.destroyed) Wake(c);
				else if (!on && c is MonoBehaviour b && !b.destroyed)
				{
					if (b.awoken && b.isEnabled) Call(b, "OnDisable", null);
					StopCoroutines(b);
				}
			foreach (var ch in g.tr.children.ToArray()) if (ch.go.active && !ch.go.destroyed) SetTreeActive(ch.go, on);
		}

		internal static void EnabledChanged(Behaviour c)
		{
			if (!c.go.inScene || !c.go.activeInHierarchy) return;
			if (c.isEnabled) Wake(c); else if (c is MonoBehaviour b) Call(b, "OnDisable", null);
		}

		static void StopCoroutines(MonoBehaviour b) { foreach (var co in coroutines) if (co.owner == b) co.done = true; }

		// ---------------- messages ----------------
		/// <summary>A message method and a compiled call of it (argument converted to its parameter).</summary>
		sealed class Handler
		{
			internal Type param;
			internal Func<MonoBehaviour, object, object> call;
		}

		/// <summary>The named method on the most derived type, private ones of base classes included.</summary>
		static Handler Lookup(Type type, string name)
		{
			if (!methods.TryGetValue(name, out var byType)) methods[name] = byType = new Dictionary<Type, Handler>();
			if (byType.TryGetValue(type, out var h)) return h;
			MethodInfo m = null;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) { m = mi; break; }
			if (m != null)
			{
				var ps = m.GetParameters();
				var b = Expression.Parameter(typeof(MonoBehaviour));
				var a = Expression.Parameter(typeof(object));
				Expression call = Expression.Call(Expression.Convert(b, m.DeclaringType), m, ps.Length == 0 ? new Expression[0] : new[] { Expression.Convert(a, ps[0].ParameterType) });
				Expression body = m.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : (Expression)Expression.Convert(call, typeof(object));
				h = new Handler { param = ps.Length == 0 ? null : ps[0].ParameterType, call = Expression.Lambda<Func<MonoBehaviour, object, object>>(body, b, a).Compile() };
			}
			return byType[type] = h;
		}

		/// <summary>Calls the message if the behaviour has it; an IEnumerator result runs as a coroutine.
		/// Exceptions are logged. Returns whether a method was found.</summary>
		internal static bool Call(MonoBehaviour b, string msg, object arg)
		{
			Handler h = Lookup(b.GetType(), msg);
			if (h == null) return false;
			try
			{
				if (h.param != null && !h.param.IsInstanceOfType(arg))
					arg = arg is IConvertible && h.param.IsPrimitive ? Convert.ChangeType(arg, h.param) : h.param.IsValueType ? Activator.CreateInstance(h.param) : null;
				if (h.call(b, arg) is IEnumerator e && Alive(b) && b.go.activeInHierarchy) b.StartCoroutine(e);
			}
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		/// <summary>Calls the named method on every MonoBehaviour of the object (disabled ones too), as
		/// SendMessage and the physics and animation events do. Returns the number of receivers.</summary>
		internal static int Send(GameObject go, string msg, object arg)
		{
			int n = 0;
			if (go == null) return 0;
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b && !b.destroyed && Call(b, msg, arg)) n++;
			return n;
		}

		/// <summary>Calls the per-frame message on every started, active and enabled behaviour; the
		/// lookup per type is cached so behaviours without the method cost little.</summary>
		static void Broadcast(string msg)
		{
			foreach (var b in behaviours.ToArray())
				if (Lookup(b.GetType(), msg) != null && b.started && Alive(b) && b.isActiveAndEnabled) Call(b, msg, null);
		}

		// ---------------- coroutines ----------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.frame = Time.frameCount;
				return;
			}
		}

		/// <summary>Resumes the coroutines waiting for the given phase (null: the normal one).</summary>
		static void RunCoroutines(Type phase)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				object w = co.wait;
				bool ready;
				if (phase != null) ready = w != null && w.GetType() == phase;
				else if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) ready = false;
				else if (w is AsyncOperation op) ready = op.isDone;
				else if (w is Coroutine other) ready = other.done;
				else ready = co.frame < Time.frameCount;
				if (ready) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---------------- destruction ----------------
		internal static void QueueDestroy(Object o, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(o, at)); }

		/// <summary>Destroys the queued objects that are due, and those their OnDestroy queues.</summary>
		static void FlushDestroys()
		{
			for (int guard = 0; guard < 100 && destroyQueue.Count > 0; guard++)
			{
				var due = destroyQueue.FindAll(p => p.Value <= Time.time);
				if (due.Count == 0) return;
				destroyQueue.RemoveAll(p => due.Contains(p));
				foreach (var p in due) DestroyNow(p.Key, true);
			}
		}

		internal static void DestroyNow(Object o, bool messages)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.inScene && messages)
				{
					var tree = new List<GameObject>();
					Collect(g, tree);
					foreach (var x in tree)
						if (x.activeInHierarchy) foreach (var c in x.components.ToArray())
								if (c is MonoBehaviour b && b.awoken && b.isEnabled && !b.destroyed) Call(b, "OnDisable", null);
					foreach (var x in tree)
						foreach (var c in x.components.ToArray())
							if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy", null);
				}
				g.tr.Attach(null);
				MarkDestroyed(g);
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour b && b.awoken && c.go.inScene && messages)
				{
					if (b.isEnabled && b.go.activeInHierarchy) Call(b, "OnDisable", null);
					Call(b, "OnDestroy", null);
				}
				c.go.components.Remove(c);
				c.destroyed = true;
				if (c is MonoBehaviour m) StopCoroutines(m);
			}
			else o.destroyed = true;
		}

		static void Collect(GameObject g, List<GameObject> into) { into.Add(g); foreach (var c in g.tr.children) Collect(c.go, into); }

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b) StopCoroutines(b);
			}
			foreach (var ch in g.tr.children.ToArray()) MarkDestroyed(ch.go);
		}

		/// <summary>Destroys, with messages, every root object that DontDestroyOnLoad did not keep.</summary>
		internal static void UnloadScene()
		{
			foreach (var g in Roots()) if (!g.keep) DestroyNow(g, true);
			FlushDestroys();
		}
	}

	public static class Time
	{
		internal static bool inFixed;
		static float dt, udt;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		internal const float maximumDeltaTime = 0.3333333f;
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float unscaledDeltaTime => udt;
		/// <summary>Real time since the start, paused or not: here the unscaled frame time.</summary>
		public static float realtimeSinceStartup => unscaledTime;

		internal static void Advance()
		{
			frameCount++;
			udt = 1f / 60f;
			dt = udt * timeScale;
			unscaledTime += udt;
			time += dt;
		}
		internal static void Reset()
		{
			time = unscaledTime = dt = udt = 0;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixed = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(Str(message)); }
		public static void LogWarning(object message) { Engine.Log("Warning: " + Str(message)); }
		public static void LogError(object message) { Engine.Log("Error: " + Str(message)); }
		public static void LogException(Exception exception) { Engine.Log("Exception: " + exception); }
		static string Str(object m) { return m == null ? "Null" : m.ToString(); }
	}


	/// <summary>One mouse the host sets with SetMouse; the button edges are derived once a frame.</summary>
	public static class Input
	{
		static Vector3 pos;
		static bool held, wasHeld, down, up, setHeld;
		public static Vector3 mousePosition => pos;
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		/// <summary>For the host: the mouse position in screen pixels (from bottom-left) and whether
		/// the left button is held; the next frame sees the down/up edge.</summary>
		public static void SetMouse(Vector3 position, bool buttonHeld) { pos = position; setHeld = buttonHeld; }
		internal static void BeginFrame()
		{
			held = setHeld;
			down = held && !wasHeld;
			up = !held && wasHeld;
			wasHeld = held;
		}
		internal static void Reset() { pos = Vector3.zero; held = wasHeld = down = up = setHeld = false; }
	}

	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
	}


	public static class Application
	{
		/// <summary>The last URL passed to OpenURL (for the host and tests).</summary>
		public static string lastOpenedURL;
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Engine.ProjectRoot, "Library", "persistent");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string streamingAssetsPath => Path.Combine(Engine.ProjectRoot, "Assets", "StreamingAssets");
		public static string version => "1.0";
		public static string identifier => "com.example.game";
		public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL: " + url); }
		internal static void Reset() { lastOpenedURL = null; }
	}

	public static class Handheld { public static void Vibrate() { Debug.Log("Vibrate"); } }

	// ---------------- attributes ----------------
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.Assertions
{
	// Named by a using directive in src/; no caller uses a member.
}
