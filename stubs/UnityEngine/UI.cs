// Stand-in for UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events: UI components as
// state (nothing is drawn), UnityEvent, layout groups that place their children, and an
// EventSystem that turns the Input mouse into pointer events (click/drag) on the topmost
// raycast-target Graphic under it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public int horizontal => left + right;
		public int vertical => top + bottom;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>Runtime listeners only; a clone gets an empty event, as Unity copies no runtime listeners.</summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> calls = new List<Delegate>();
		protected void Add(Delegate d) { if (d != null) calls.Add(d); }
		protected void Remove(Delegate d) { int i = calls.LastIndexOf(d); if (i >= 0) calls.RemoveAt(i); }
	}
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public bool dragging { get; set; }
		public Camera pressEventCamera { get; set; }
	}

	public abstract class BaseInputModule : UIBehaviour { }
	public class StandaloneInputModule : BaseInputModule { }
	public abstract class BaseRaycaster : UIBehaviour { }

	/// <summary>Each frame: a press on the topmost raycast target, then a move of 10 pixels or more
	/// begins a drag (OnBeginDrag/OnDrag/OnEndDrag); a release without a drag and over the pressed
	/// handler sends OnPointerClick.</summary>
	public class EventSystem : UIBehaviour
	{
		const float pixelDragThreshold = 10;

		PointerEventData ev;
		GameObject clickGo, dragGo;
		Vector2 last;

		void Update()
		{
			Vector2 p = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				GameObject hit = Pick(p, out Camera cam);
				ev = new PointerEventData(this) { position = p, pressPosition = p, pressEventCamera = cam };
				clickGo = Handler<IPointerClickHandler>(hit);
				dragGo = Handler<IDragHandler>(hit) ?? Handler<IBeginDragHandler>(hit) ?? Handler<IEndDragHandler>(hit);
				last = p;
			}
			else if (ev != null && Input.GetMouseButton(0))
			{
				ev.position = p; ev.delta = p - last; last = p;
				if (!ev.dragging && dragGo != null && (p - ev.pressPosition).magnitude >= pixelDragThreshold)
				{
					ev.dragging = true;
					Exec<IBeginDragHandler>(dragGo, h => h.OnBeginDrag(ev));
				}
				if (ev.dragging && ev.delta != Vector2.zero) Exec<IDragHandler>(dragGo, h => h.OnDrag(ev));
			}
			if (ev != null && Input.GetMouseButtonUp(0))
			{
				ev.position = p; ev.delta = p - last;
				if (!ev.dragging && clickGo != null && Handler<IPointerClickHandler>(Pick(p, out _)) == clickGo)
				{
					Exec<IPointerClickHandler>(clickGo, h => h.OnPointerClick(ev));
				}
				if (ev.dragging) Exec<IEndDragHandler>(dragGo, h => h.OnEndDrag(ev));
				ev = null;
			}
		}

		/// <summary>The first object from g upwards with an active handler of T.</summary>
		static GameObject Handler<T>(GameObject g)
		{
			for (Transform t = g == null ? null : g.transform; t != null; t = t.parent)
				foreach (var h in t.GetComponents<T>()) if (!(h is Behaviour b) || b.isActiveAndEnabled) return t.gameObject;
			return null;
		}
		static GameObject Exec<T>(GameObject g, Action<T> call)
		{
			g = Handler<T>(g);
			if (g != null)
				foreach (var h in g.GetComponents<T>())
					if (!(h is Behaviour b) || b.isActiveAndEnabled)
					{
						try { call(h); } catch (Exception e) { Debug.LogException(e); }
					}
			return g;
		}

		/// <summary>The topmost active raycast-target Graphic under the screen point, over every root
		/// canvas with a GraphicRaycaster (by sortingOrder), honouring Mask clipping.</summary>
		internal static GameObject Pick(Vector2 p, out Camera cam)
		{
			GameObject hit = null;
			cam = null;
			var canvases = new List<Canvas>(Object.FindObjectsOfType<Canvas>());
			canvases.RemoveAll(c => !c.isRootCanvas || !c.enabled || c.GetComponent<UI.GraphicRaycaster>() == null);
			canvases.Sort((a, b) => a.sortingOrder.CompareTo(b.sortingOrder));
			foreach (var c in canvases)
			{
				Camera cc = c.renderMode == RenderMode.ScreenSpaceOverlay ? null : c.worldCamera;
				if (Walk(c.transform, p, cc, ref hit)) cam = cc;
			}
			return hit;
		}
		static bool Walk(Transform t, Vector2 p, Camera cam, ref GameObject hit)
		{
			if (!t.gameObject.activeInHierarchy) return false;
			var rt = (RectTransform)t;
			bool inside = RectTransformUtility.RectangleContainsScreenPoint(rt, p, cam), found = false;
			if (!inside && t.GetComponent<UI.Mask>() is UI.Mask m && m.enabled) return false;
			if (inside && t.GetComponent<UI.Graphic>() is UI.Graphic g && g.enabled && g.raycastTarget) { hit = t.gameObject; found = true; }
			foreach (Transform ch in t) found |= Walk(ch, p, cam, ref hit);
			return found;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		float fill = 1f;
		public Sprite sprite { get; set; }
		Sprite over;
		public Sprite overrideSprite { get { return over != null ? over : sprite; } set { over = value; } }
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic
	{
		string txt = "";
		public virtual string text { get { return txt; } set { txt = value ?? ""; } }
		public int fontSize { get; set; } = 14;
	}

	public class Selectable : UIBehaviour
	{
		bool inter = true;
		public bool interactable { get { return inter; } set { inter = value; } }
		Graphic target;
		/// <summary>Defaults to the Graphic on the same object, as a Selectable added in the editor does.</summary>
		public Graphic targetGraphic { get { return target != null ? target : GetComponent<Graphic>(); } set { target = value; } }
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public virtual bool IsInteractable() { return inter; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
	}

	public class InputField : Selectable
	{
		string txt = "";
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public string text { get { return txt; } set { txt = value ?? ""; if (textComponent != null) textComponent.text = txt; } }
	}

	public class Mask : UIBehaviour { }

	/// <summary>Drags move the content; the normalized positions map the content's edge within the
	/// viewport (0 = left/bottom, 1 = right/top). No inertia; the end of a drag brings the content
	/// back in bounds.</summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		RectTransform View => viewport != null ? viewport : (RectTransform)transform;

		// Content min edge and hidden length along an axis, in the viewport's local space.
		void Bounds(int axis, out float contentMin, out float hidden, out float viewMin)
		{
			Rect v = View.rect, c = content.rect;
			Vector3 a = View.InverseTransformPoint(content.TransformPoint(new Vector3(c.xMin, c.yMin))), b = View.InverseTransformPoint(content.TransformPoint(new Vector3(c.xMax, c.yMax)));
			contentMin = Mathf.Min(a[axis], b[axis]);
			hidden = Mathf.Abs(b[axis] - a[axis]) - (axis == 0 ? v.width : v.height);
			viewMin = axis == 0 ? v.xMin : v.yMin;
		}
		float GetNormalized(int axis)
		{
			if (content == null) return 0f;
			Bounds(axis, out float cmin, out float hidden, out float vmin);
			if (hidden <= 0.001f) return vmin > cmin ? 1f : 0f;
			return (vmin - cmin) / hidden;
		}
		void SetNormalized(int axis, float value)
		{
			if (content == null) return;
			Bounds(axis, out float cmin, out float hidden, out float vmin);
			float shift = (vmin - value * Mathf.Max(0f, hidden)) - cmin;
			if (Mathf.Abs(shift) < 1e-5f) return;
			Vector3 d = Vector3.zero;
			d[axis] = shift;
			content.position += View.TransformVector(d);
		}
		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(0, value); } }

		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (content == null || !IsActive()) return;
			var parent = (RectTransform)content.parent;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, eventData.position, eventData.pressEventCamera, out Vector2 now)
				|| !RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, eventData.position - eventData.delta, eventData.pressEventCamera, out Vector2 before)) return;
			Vector2 d = now - before;
			if (!horizontal) d.x = 0;
			if (!vertical) d.y = 0;
			content.localPosition += (Vector3)d;
		}
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (horizontal) SetNormalized(0, Mathf.Clamp01(GetNormalized(0)));
			if (vertical) SetNormalized(1, Mathf.Clamp01(GetNormalized(1)));
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
		public ScaleMode uiScaleMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		public float matchWidthOrHeight { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
		internal float Factor()
		{
			if (uiScaleMode != ScaleMode.ScaleWithScreenSize) return scaleFactor;
			float w = (float)Math.Log(Screen.width / referenceResolution.x, 2), h = (float)Math.Log(Screen.height / referenceResolution.y, 2);
			return Mathf.Pow(2f, Mathf.Lerp(w, h, matchWidthOrHeight));
		}
	}

	public class GraphicRaycaster : BaseRaycaster
	{
		public enum BlockingObjects { None }
		public bool ignoreReversedGraphics { get; set; } = true;
		public BlockingObjects blockingObjects { get; set; }
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, PreferredSize }
		public FitMode horizontalFit { get; set; }
	}

	/// <summary>Places the active children (by their own sizes) from the top-left, once a frame after
	/// Update; a ContentSizeFitter with a PreferredSize horizontal fit on the same object is first
	/// sized to the width they need.</summary>
	public abstract class LayoutGroup : UIBehaviour, ITick
	{
		public RectOffset padding { get; set; } = new RectOffset();
		void ITick.Activated() { }
		void ITick.Tick() { Layout(); }

		protected List<RectTransform> Children()
		{
			var l = new List<RectTransform>();
			foreach (Transform t in transform)
				if (t.gameObject.activeSelf) l.Add((RectTransform)t);
			return l;
		}
		/// <summary>Width the children need (padding included).</summary>
		protected abstract float Needed(List<RectTransform> kids);
		protected abstract void Place(List<RectTransform> kids, Rect inner);

		void Layout()
		{
			var kids = Children();
			var rt = (RectTransform)transform;
			if (GetComponent<ContentSizeFitter>() is ContentSizeFitter f && f.enabled && f.horizontalFit == ContentSizeFitter.FitMode.PreferredSize)
				rt.sizeDelta = new Vector2(Needed(kids), rt.sizeDelta.y);
			Rect r = rt.rect;
			Place(kids, new Rect(r.xMin + padding.left, r.yMin + padding.bottom, r.width - padding.horizontal, r.height - padding.vertical));
		}

		/// <summary>Puts a child of the given size with its rect's min corner at (x, y).</summary>
		protected static void Put(RectTransform c, float x, float y)
		{
			Vector2 s = c.rect.size, p = c.pivot;
			c.localPosition = new Vector3(x + s.x * p.x, y + s.y * p.y, c.localPosition.z);
		}
	}

	/// <summary>The children left to right, spacing apart, each at the top.</summary>
	public class HorizontalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		protected override float Needed(List<RectTransform> kids)
		{
			float w = spacing * Mathf.Max(0, kids.Count - 1) + padding.horizontal;
			foreach (var k in kids) w += k.rect.width;
			return w;
		}
		protected override void Place(List<RectTransform> kids, Rect inner)
		{
			float x = inner.xMin;
			foreach (var k in kids)
			{
				Vector2 s = k.rect.size;
				Put(k, x, inner.yMax - s.y);
				x += s.x + spacing;
			}
		}
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }
		// As many columns as fit the width (at least one), rows from the top.
		int Columns(float width) { return Math.Max(1, (int)((width + spacing.x + 0.001f) / (cellSize.x + spacing.x))); }
		protected override float Needed(List<RectTransform> kids)
		{
			int cols = Math.Min(Columns(((RectTransform)transform).rect.width - padding.horizontal), Math.Max(1, kids.Count));
			return cols * cellSize.x + (cols - 1) * spacing.x + padding.horizontal;
		}
		protected override void Place(List<RectTransform> kids, Rect inner)
		{
			int cols = Columns(inner.width);
			for (int i = 0; i < kids.Count; i++)
			{
				kids[i].sizeDelta = cellSize;
				Put(kids[i], inner.xMin + (i % cols) * (cellSize.x + spacing.x), inner.yMax - (i / cols) * (cellSize.y + spacing.y) - cellSize.y);
			}
		}
	}
}
