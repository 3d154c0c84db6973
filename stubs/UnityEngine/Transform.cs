// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy (parent, children, sibling
// order, Find by path) and local/world position, rotation and scale. Every GameObject carries a
// RectTransform, as every object of this game lives in UI space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lpos, lscale = Vector3.one;
		internal Quaternion lrot = Quaternion.identity;

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value.normalized; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Vector3 localEulerAngles { get { return lrot.eulerAngles; } set { lrot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentT == null ? lpos : parentT.TransformPoint(lpos); }
			set { lpos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? lrot : parentT.rotation * lrot; }
			set { lrot = (parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).normalized; }
		}
		public Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = lpos + lrot * Vector3.Scale(lscale, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lrot) * (p - lpos), lscale);
		}
		public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }
		static Vector3 Div(Vector3 a, Vector3 s) { return new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z); }

		public void Rotate(Vector3 euler) { localRotation = lrot * Quaternion.Euler(euler); }

		// ---- hierarchy ----
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public int childCount => children.Count;
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a Transform a child of itself or its own children."); return; }
			bool was = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Attach(p);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				lscale = p == null ? ws : Div(ws, p.lossyScale);
			}
			if (go.inScene && was != go.activeInHierarchy) Engine.SetTreeActive(go, !was);
		}
		/// <summary>Moves this transform under p without touching local values or messages.</summary>
		internal void Attach(Transform p)
		{
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
		}

		public int GetSiblingIndex() { return parentT == null ? Engine.Roots().IndexOf(go) : parentT.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (parentT == null) return;
			var l = parentT.children;
			l.Remove(this);
			l.Insert(Mathf.Clamp(index, 0, l.Count), this);
		}

		/// <summary>Child by name or by path "A/B" (inactive children included).</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		internal void CopyLocal(Transform src) { lpos = src.lpos; lrot = src.lrot; lscale = src.lscale; }
	}

	public class RectTransform : Transform
	{
		Vector2 size = new Vector2(100, 100);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get { return size; } set { size = value; } }
		public Rect rect
		{
			get
			{
				Vector2 s = size;
				if (parentT is RectTransform p && anchorMin != anchorMax)
				{
					Rect pr = p.rect;
					s += Vector2.Scale(pr.size, anchorMax - anchorMin);
				}
				return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
			}
		}
		// The point the anchors put this pivot at, in the parent's local space.
		Vector2 AnchorPoint()
		{
			if (!(parentT is RectTransform p)) return Vector2.zero;
			Rect pr = p.rect;
			Vector2 a = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
			return pr.position + Vector2.Scale(pr.size, a);
		}
		public Vector2 anchoredPosition
		{
			get { return (Vector2)lpos - AnchorPoint(); }
			set { Vector2 v = value + AnchorPoint(); lpos = new Vector3(v.x, v.y, lpos.z); }
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float value) { if (axis == Axis.Horizontal) size.x = value; else size.y = value; }
		/// <summary>Anchors to one parent edge, at inset from it, with the given size along that axis.</summary>
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			bool far = edge == Edge.Top || edge == Edge.Right;
			Vector2 amin = anchorMin, amax = anchorMax, s = sizeDelta;
			amin[axis] = amax[axis] = far ? 1 : 0;
			anchorMin = amin; anchorMax = amax;
			Vector2 keep = anchoredPosition;
			s[axis] = size;
			sizeDelta = s;
			keep[axis] = far ? -inset - size * (1 - pivot[axis]) : inset + size * pivot[axis];
			anchoredPosition = keep;
		}
		internal void CopyRect(RectTransform s) { size = s.size; pivot = s.pivot; anchorMin = s.anchorMin; anchorMax = s.anchorMax; }
		public enum Axis { Horizontal, Vertical }
		public enum Edge { Left, Right, Top, Bottom }
	}
}
