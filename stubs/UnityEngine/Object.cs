// Stand-in for UnityEngine's object model: Object (Unity null, Instantiate, Destroy, Find),
// GameObject, Component, Behaviour and MonoBehaviour (messages run by Engine, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		internal bool destroyed;
		internal string objName = "";
		int id = ++nextId;
		public virtual string name { get { return objName; } set { objName = value; } }
		internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = ++nextId; o.destroyed = false; return o; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
		public override int GetHashCode() { return id; }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clones.Clone(original, null); }
		public static Object Instantiate(Object original) { return Clones.Clone(original, null); }

		/// <summary>Takes effect at the end of the frame (or t scaled seconds later).</summary>
		public static void Destroy(Object obj, float t = 0f) { if (Alive(obj)) Engine.QueueDestroy(obj, Time.time + t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			else go.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object { foreach (var o in Engine.Find(typeof(T))) return (T)o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly RectTransform tr;
		internal bool active = true, inScene, keep;
		string tagName = "Untagged";

		public GameObject(string name, params Type[] components) : this(name, !Engine.loadingAsset)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool scene)
		{
			objName = name;
			tr = new RectTransform { go = this };
			components.Add(tr);
			if (scene) Engine.Register(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is kept as the layer here, unlike Unity, which only accepts layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any non-empty string is kept as the tag here, whereas Unity rejects a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
		public bool CompareTag(string t) { return tagName == t; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == active || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			if (inScene && was != activeInHierarchy) Engine.SetTreeActive(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return tr;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			c.OnAttach();
			if (inScene) Engine.AddBehaviour(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<Component>();
			Collect(typeof(T), includeInactive, l, false);
			return l.ConvertAll(c => (T)(object)c).ToArray();
		}
		void Collect(Type type, bool inactive, List<Component> into, bool first)
		{
			if (!inactive && !activeInHierarchy) return;
			foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) { into.Add(c); if (first) return; }
			foreach (var ch in tr.children) { ch.go.Collect(type, inactive, into, first); if (first && into.Count > 0) return; }
		}
		public T GetComponentInParent<T>() { for (Transform t = tr; t != null; t = t.parentT) if (t.go.activeInHierarchy) { var c = t.go.GetComponent(typeof(T)); if (c != null) return (T)(object)c; } return default(T); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (Engine.Send(this, methodName, value) == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>Active object by name, or by path ("A/B") from a root.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] p = name.TrimStart('/').Split('/', 2);
				foreach (var g in Engine.Roots()) if (g.name == p[0] && g.activeInHierarchy) { var t = g.tr.Find(p[1]); if (t != null && t.go.activeInHierarchy) return t.go; }
				return null;
			}
			foreach (var g in Engine.Live()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// A tag that is not defined simply gives null here, unlike Unity, which throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { foreach (var g in Engine.Live()) if (g.tagName == tag && g.activeInHierarchy) return g; return null; }
		/// <summary>
		/// An undefined tag gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { var l = new List<GameObject>(); foreach (var g in Engine.Live()) if (g.tagName == tag && g.activeInHierarchy) l.Add(g); return l.ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.CompareTag(t); }
		/// <summary>Called right after the component joins its GameObject (also for clones and assets).</summary>
		internal virtual void OnAttach() { }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (value != isEnabled) { isEnabled = value; Engine.EnabledChanged(this); } }
		}
		public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == this && c.root == routine) c.done = true; }
		/// <summary>Stops only coroutines started by method name; no caller starts one that way.</summary>
		public void StopCoroutine(string methodName) { }
	}

	// ---- yield instructions ----
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool finished;
		internal float prog;
		internal Func<bool> check;
		public bool isDone { get { if (!finished && check != null && check()) Finish(); return finished; } }
		public float progress => isDone ? 1f : prog;
		internal void Finish() { finished = true; prog = 1f; }
	}
}
