// Stand-in for Unity's prefab assets and Object.Instantiate (engine internals, no public API):
// builds prefab GameObjects from the project's prefab JSON and clones hierarchies with their
// serialized fields, remapping references that point inside the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Prefabs
	{
		static readonly Dictionary<string, JsonElement> parsed = new Dictionary<string, JsonElement>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static JsonElement Parse(string file)
		{
			if (!parsed.TryGetValue(file, out var e))
			{
				var opt = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
				parsed[file] = e = JsonDocument.Parse(File.ReadAllText(file), opt).RootElement;
			}
			return e;
		}

		/// <summary>{"name","length","loop","events":[{"time","function","param"}]}</summary>
		internal static AnimationClip Clip(JsonElement j)
		{
			var c = new AnimationClip { name = Str(j, "name", ""), length = j.GetProperty("length").GetSingle() };
			if (j.TryGetProperty("loop", out var lp) && lp.ValueKind == JsonValueKind.True) c.wrapMode = WrapMode.Loop;
			if (j.TryGetProperty("events", out var ev))
				foreach (var e in ev.EnumerateArray())
				{
					var a = new AnimationEvent { time = e.GetProperty("time").GetSingle(), functionName = Str(e, "function", "") };
					if (e.TryGetProperty("param", out var p)) a.parameter = p.ValueKind == JsonValueKind.Number ? p.GetDouble() : (object)p.ToString();
					c.eventList.Add(a);
				}
			return c;
		}

		static string Str(JsonElement j, string key, string def) { return j.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : def; }

		/// <summary>A prefab asset: not in the scene, no messages.</summary>
		internal static GameObject Build(JsonElement j)
		{
			bool was = Engine.loadingAsset;
			Engine.loadingAsset = true;
			try
			{
				var comps = new List<KeyValuePair<object, JsonElement>>();
				GameObject root = Node(j, null, comps);
				foreach (var p in comps) Fill(p.Key, p.Value, root);
				return root;
			}
			finally { Engine.loadingAsset = was; }
		}

		static GameObject Node(JsonElement j, Transform parent, List<KeyValuePair<object, JsonElement>> comps)
		{
			var g = new GameObject(Str(j, "name", "GameObject"));
			g.tag = Str(j, "tag", "Untagged");
			if (j.TryGetProperty("layer", out var v)) g.layer = v.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(v.GetString()) : v.GetInt32();
			if (j.TryGetProperty("active", out v)) g.active = v.GetBoolean();
			var t = g.tr;
			if (j.TryGetProperty("pos", out v)) t.lpos = (Vector3)Convert(v, typeof(Vector3), null);
			if (j.TryGetProperty("rot", out v)) t.lrot = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
			if (j.TryGetProperty("scale", out v)) t.lscale = (Vector3)Convert(v, typeof(Vector3), null);
			if (j.TryGetProperty("size", out v)) t.sizeDelta = (Vector2)Convert(v, typeof(Vector2), null);
			t.Attach(parent);
			var used = new HashSet<Component>();
			if (j.TryGetProperty("components", out v))
				foreach (var c in v.EnumerateArray())
				{
					string tn = Str(c, "type", "");
					Type type = Resources.TypeByName(tn);
					if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("Prefab " + g.name + ": unknown component type '" + tn + "'"); continue; }
					Component comp = g.components.Find(x => x.GetType() == type && !used.Contains(x)) ?? g.AddComponent(type);
					used.Add(comp);
					comps.Add(new KeyValuePair<object, JsonElement>(comp, c));
				}
			if (j.TryGetProperty("children", out v))
				foreach (var c in v.EnumerateArray()) Node(c, t, comps);
			return g;
		}

		/// <summary>Sets each JSON key on the field of that name (any visibility), else on the settable
		/// property of that name. A component's "type" key is its class name.</summary>
		static void Fill(object target, JsonElement j, GameObject root)
		{
			foreach (var p in j.EnumerateObject())
			{
				if (p.Name == "type" && target is Component) continue;
				if (p.Name == "clip" && target is Animation an && p.Value.ValueKind == JsonValueKind.String) { an.clipName = p.Value.GetString(); continue; }
				try
				{
					FieldInfo f = null;
					for (var t = target.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(p.Name, All | BindingFlags.DeclaredOnly);
					if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, root)); continue; }
					PropertyInfo pr = target.GetType().GetProperty(p.Name, All);
					if (pr != null && pr.CanWrite) pr.SetValue(target, Convert(p.Value, pr.PropertyType, root));
					else Debug.LogError("Prefab " + root.name + ": " + target.GetType().Name + " has no member '" + p.Name + "'");
				}
				catch (Exception e) { Debug.LogError("Prefab " + root.name + ": " + target.GetType().Name + "." + p.Name + ": " + (e.InnerException ?? e).Message); }
			}
		}

		static float F(JsonElement a, int i, float def) { return i < a.GetArrayLength() ? a[i].GetSingle() : def; }

		internal static object Convert(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			bool arr = v.ValueKind == JsonValueKind.Array;
			if (t == typeof(Vector2) && arr) return new Vector2(F(v, 0, 0), F(v, 1, 0));
			if (t == typeof(Vector3) && arr) return new Vector3(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0));
			if (t == typeof(Rect) && arr) return new Rect(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 0));
			if (t == typeof(Quaternion) && arr) return v.GetArrayLength() == 4 ? new Quaternion(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 1)) : Quaternion.Euler(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0));
			if (t == typeof(Color))
			{
				Color c;
				if (arr) c = new Color(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 1));
				else
				{
					string h = v.GetString().TrimStart('#');
					uint n = uint.Parse(h.Length == 6 ? h + "FF" : h, NumberStyles.HexNumber);
					c = new Color((n >> 24) / 255f, ((n >> 16) & 255) / 255f, ((n >> 8) & 255) / 255f, (n & 255) / 255f);
				}
				return c;
			}
			if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String) return Reference(v.GetString(), t, root);
			if (t == typeof(AnimationClip) && v.ValueKind == JsonValueKind.Object) return Clip(v);
			if (t.IsArray && arr)
			{
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (var e in v.EnumerateArray()) a.SetValue(Convert(e, et, root), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && arr)
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in v.EnumerateArray()) l.Add(Convert(e, t.GetGenericArguments()[0], root));
				return l;
			}
			if (v.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(t))
			{
				object o = Activator.CreateInstance(t, true);
				Fill(o, v, root);
				return o;
			}
			throw new FormatException("cannot read " + v.ValueKind + " as " + t.Name);
		}

		/// <summary>"@A/B": by path from the prefab root; other strings load a resource by path.</summary>
		static object Reference(string s, Type t, GameObject root)
		{
			if (!s.StartsWith("@"))
			{
				Object o = Resources.Load(s, t);
				// A font or material that cannot be loaded becomes a new empty one named after the
				// path in this stub, whereas Unity's Resources.Load gives null for a missing
				// asset.
				if (o == null && (t == typeof(Font) || t == typeof(Material))) o = t == typeof(Font) ? (Object)new Font { name = s } : new Material { name = s };
				if (o == null) Debug.LogError("Prefab " + root.name + ": resource '" + s + "' (" + t.Name + ") not found");
				return o;
			}
			string path = s.Substring(1);
			Transform tr = path.Length == 0 ? root.tr : root.tr.Find(path);
			if (tr == null) throw new ArgumentException("no object at " + s);
			if (t == typeof(GameObject) || t == typeof(Object)) return tr.go;
			Component c = tr.go.GetComponent(t);
			if (c == null) throw new ArgumentException("no " + t.Name + " at " + s);
			return c;
		}
	}

	internal static class Clones
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject dst = CopyTree(src, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			foreach (var p in pairs) p.Value.OnAttach();
			dst.objName = src.name + "(Clone)";
			if (parent == null) { dst.tr.lpos = src.tr.position; dst.tr.lrot = src.tr.rotation; }
			else dst.tr.Attach(parent);
			if (parent == null || parent.go.inScene)
			{
				Register(dst);
				if (dst.activeInHierarchy) Engine.SetTreeActive(dst, true);
			}
			return original is GameObject ? dst : map[original];
		}

		static void Register(GameObject g)
		{
			Engine.Register(g);
			foreach (var c in g.components) Engine.Track(c);
			foreach (var ch in g.tr.children) Register(ch.go);
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var d = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, active = src.active };
			d.tr.CopyLocal(src.tr);
			d.tr.CopyRect(src.tr);
			d.tr.Attach(parent);
			map[src] = d;
			map[src.tr] = d.tr;
			foreach (var c in src.components)
			{
				if (c == src.tr || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = d;
				d.components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (var ch in src.tr.children) CopyTree(ch.go, d.tr, map, pairs);
			return d;
		}

		static bool EngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

		/// <summary>Copies serialized fields: public or [SerializeField] ones of scripts, and every
		/// non-[NonSerialized] field of the engine's own components.</summary>
		static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
		{
			if (s is Behaviour sb) ((Behaviour)d).isEnabled = sb.isEnabled;
			for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclared(t, s, d, map, EngineType(t), 0);
		}

		static void CopyDeclared(Type t, object s, object d, Dictionary<Object, Object> map, bool all, int depth)
		{
			foreach (var f in t.GetFields(All))
			{
				if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
				if (!all && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				if (TryClone(f.FieldType, f.GetValue(s), map, depth, out object v)) f.SetValue(d, v);
			}
		}

		static bool TryClone(Type t, object v, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (depth > 7 || typeof(Delegate).IsAssignableFrom(t)) return false;
			// A UnityEvent field gets a new, empty event of the same type in this stub, so
			// persistent listeners set on the original are not carried over to the clone, unlike
			// Unity, which copies them with the other serialized fields.
			if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) { r = t.IsAbstract ? null : Activator.CreateInstance(t); return !t.IsAbstract; }
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || (t.IsValueType && !t.IsGenericType)) return true;
			if (typeof(Object).IsAssignableFrom(t)) { if (v != null && map.TryGetValue((Object)v, out Object m)) r = m; return true; }
			Type et = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
				: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (et != null)
			{
				var src = (IList)v ?? Array.CreateInstance(et, 0);
				IList dst = t.IsArray ? Array.CreateInstance(et, src.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < src.Count; i++)
				{
					if (!TryClone(et, src[i], map, depth + 1, out object e)) return false;
					if (t.IsArray) dst[i] = e; else dst.Add(e);
				}
				r = dst;
				return true;
			}
			if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")
				&& t.GetConstructor(Type.EmptyTypes) != null)
			{
				r = Activator.CreateInstance(t);
				if (v != null)
					for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) CopyDeclared(bt, v, r, map, false, depth + 1);
				return true;
			}
			return false;
		}
	}
}
