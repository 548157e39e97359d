// Stand-in for UnityEngine.UI.ScrollRect (engine uGUI): content moved inside a view by drag, wheel and scrollbars, with clamping and inertia.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	/// <summary>
	/// Scrolls a content rect inside a view by pointer drag, wheel and two optional scrollbars.
	/// LateUpdate settles the content each frame: it pulls the content back inside the view,
	/// applies inertia and syncs the scrollbars.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler {
		public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
		[System.Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true;
		public bool vertical = true;
		public MovementType movementType = MovementType.Elastic;
		public float elasticity = 0.1f;
		public bool inertia = true;
		public float decelerationRate = 0.135f;
		public float scrollSensitivity = 1f;
		public Vector2 velocity;
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		Scrollbar m_HScrollbar, m_VScrollbar;
		public Scrollbar horizontalScrollbar { get { return m_HScrollbar; } set { Hook(m_HScrollbar, value, OnHScrollbar); m_HScrollbar = value; } }
		public Scrollbar verticalScrollbar { get { return m_VScrollbar; } set { Hook(m_VScrollbar, value, OnVScrollbar); m_VScrollbar = value; } }

		bool dragging;
		Vector2 pointerStart, contentStart, prevPosition;
		bool hasPrev;
		float lastTime;

		RectTransform ViewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

		void Hook(Scrollbar old, Scrollbar now, UnityAction<float> call) {
			if (old != null) old.onValueChanged.RemoveListener(call);
			if (now != null) now.onValueChanged.AddListener(call);
		}
		void OnHScrollbar(float v) { SetNormalized(v, 0); }
		void OnVScrollbar(float v) { SetNormalized(v, 1); }

		// The content's rect in the view's space.
		bool ContentBounds(out Vector2 min, out Vector2 max) {
			min = max = Vector2.zero;
			if (content == null) return false;
			Vector3[] c = new Vector3[4];
			content.GetWorldCorners(c);
			RectTransform view = ViewRect;
			min = new Vector2(float.MaxValue, float.MaxValue); max = new Vector2(float.MinValue, float.MinValue);
			for (int i = 0; i < 4; i++) {
				Vector3 p = view.InverseTransformPoint(c[i]);
				min.x = Mathf.Min(min.x, p.x); min.y = Mathf.Min(min.y, p.y);
				max.x = Mathf.Max(max.x, p.x); max.y = Mathf.Max(max.y, p.y);
			}
			return true;
		}

		static float Get(Vector2 v, int a) { return a == 0 ? v.x : v.y; }

		public Vector2 normalizedPosition {
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
		}
		public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }

		// 0 shows the content's left/bottom edge, 1 its right/top edge.
		float GetNormalized(int axis) {
			Vector2 cmin, cmax;
			if (!ContentBounds(out cmin, out cmax)) return 0f;
			Rect v = ViewRect.rect;
			float viewMin = axis == 0 ? v.xMin : v.yMin, viewSize = axis == 0 ? v.width : v.height;
			float contentSize = Get(cmax, axis) - Get(cmin, axis);
			if (contentSize <= viewSize) return (viewMin > Get(cmin, axis)) ? 1f : 0f;
			return (viewMin - Get(cmin, axis)) / (contentSize - viewSize);
		}

		void SetNormalized(float value, int axis) {
			Vector2 cmin, cmax;
			if (!ContentBounds(out cmin, out cmax)) return;
			Rect v = ViewRect.rect;
			float viewMin = axis == 0 ? v.xMin : v.yMin, viewSize = axis == 0 ? v.width : v.height;
			float contentSize = Get(cmax, axis) - Get(cmin, axis);
			float wantedMin = viewMin - value * (contentSize - viewSize);
			MoveContent(axis, wantedMin - Get(cmin, axis));
		}

		void MoveContent(int axis, float by) {
			if (content == null || Mathf.Abs(by) < 0.0001f) return;
			Vector2 ap = content.anchoredPosition;
			if (axis == 0) ap.x += by; else ap.y += by;
			content.anchoredPosition = ap;
		}

		// How far the content must move to keep the view inside it (0 when it fits).
		Vector2 ClampOffset(Vector2 delta) {
			Vector2 off = Vector2.zero;
			Vector2 cmin, cmax;
			if (!ContentBounds(out cmin, out cmax)) return off;
			Rect v = ViewRect.rect;
			for (int a = 0; a < 2; a++) {
				if (a == 0 ? !horizontal : !vertical) continue;
				float lo = Get(cmin, a) + Get(delta, a), hi = Get(cmax, a) + Get(delta, a);
				float vlo = a == 0 ? v.xMin : v.yMin, vhi = a == 0 ? v.xMax : v.yMax;
				float o = 0f;
				if (hi - lo <= vhi - vlo) o = vlo + ((vhi - vlo) - (hi - lo)) * Get(content.pivot, a) - lo; // a small content sits by its pivot
				else if (lo > vlo) o = vlo - lo;
				else if (hi < vhi) o = vhi - hi;
				if (a == 0) off.x = o; else off.y = o;
			}
			return off;
		}

		void SetContentAnchoredPosition(Vector2 position) {
			if (content == null) return;
			Vector2 ap = content.anchoredPosition;
			if (!horizontal) position.x = ap.x;
			if (!vertical) position.y = ap.y;
			content.anchoredPosition = position;
		}

		bool PointerLocal(PointerEventData e, out Vector2 local) {
			Canvas c = GetComponentInParent<Canvas>();
			Camera cam = (c != null && c.rootCanvas.renderMode == RenderMode.WorldSpace) ? c.rootCanvas.worldCamera : null;
			return RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, e.position, cam, out local);
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) velocity = Vector2.zero; }

		public virtual void OnBeginDrag(PointerEventData eventData) {
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
			if (!PointerLocal(eventData, out pointerStart)) return;
			contentStart = content.anchoredPosition;
			dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData) {
			if (!dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
			Vector2 local;
			if (!PointerLocal(eventData, out local)) return;
			Vector2 position = contentStart + (local - pointerStart);
			Vector2 now = content.anchoredPosition;
			Vector2 off = ClampOffset(position - now);
			// During a drag, Elastic content follows the pointer past the edges with no
			// resistance, unlike Unity, which damps the overshoot; only Clamped is held inside
			// here.
			if (movementType == MovementType.Clamped) position += off;
			SetContentAnchoredPosition(position);
		}

		public virtual void OnEndDrag(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) dragging = false; }

		public virtual void OnScroll(PointerEventData data) {
			if (!IsActive() || content == null) return;
			Vector2 delta = data.scrollDelta;
			delta.y *= -1f;
			if (vertical && !horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0f; }
			if (horizontal && !vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0f; }
			Vector2 position = content.anchoredPosition + delta * scrollSensitivity;
			// Elastic content is clamped here as well, unlike Unity, which clamps wheel scrolling
			// only for Clamped and lets elastic content overshoot and spring back.
			if (movementType != MovementType.Unrestricted) position += ClampOffset(position - content.anchoredPosition);
			SetContentAnchoredPosition(position);
		}

		// Settles the content (back inside the view, inertia) and updates the scrollbars.
		protected virtual void LateUpdate() {
			if (content == null) return;
			float t = Time.unscaledTime, dt = hasPrev ? t - lastTime : 0f;
			lastTime = t;
			Vector2 pos = content.anchoredPosition;
			if (!dragging) {
				Vector2 off = ClampOffset(Vector2.zero);
				if (movementType != MovementType.Unrestricted && (off.x != 0f || off.y != 0f)) {
					// Clamped snaps back at once; elastic eases back.
					float k = movementType == MovementType.Clamped ? 1f : Mathf.Clamp01(dt / Mathf.Max(0.0001f, elasticity));
					SetContentAnchoredPosition(pos + off * k);
					velocity = Vector2.zero;
				} else if (inertia && (velocity.x != 0f || velocity.y != 0f)) {
					velocity *= Mathf.Pow(decelerationRate, dt);
					if (Mathf.Abs(velocity.x) < 1f) velocity.x = 0f;
					if (Mathf.Abs(velocity.y) < 1f) velocity.y = 0f;
					Vector2 np = pos + velocity * dt;
					if (movementType == MovementType.Clamped) np += ClampOffset(np - pos);
					SetContentAnchoredPosition(np);
				} else velocity = Vector2.zero;
			} else if (inertia && dt > 0f && hasPrev) {
				// This is the raw speed over the last frame, unlike Unity, which blends the
				// velocity toward it over several frames.
				velocity = (content.anchoredPosition - prevPosition) / dt;
			}
			Vector2 now = content.anchoredPosition;
			if (hasPrev && (now.x != prevPosition.x || now.y != prevPosition.y)) onValueChanged.Invoke(normalizedPosition);
			prevPosition = now; hasPrev = true;
			UpdateScrollbars();
		}

		void UpdateScrollbars() {
			Vector2 cmin, cmax;
			if (!ContentBounds(out cmin, out cmax)) return;
			Rect v = ViewRect.rect;
			if (m_HScrollbar != null) {
				float cs = cmax.x - cmin.x;
				m_HScrollbar.size = cs > 0f ? Mathf.Clamp01(v.width / cs) : 1f;
				m_HScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
			}
			if (m_VScrollbar != null) {
				float cs = cmax.y - cmin.y;
				m_VScrollbar.size = cs > 0f ? Mathf.Clamp01(v.height / cs) : 1f;
				m_VScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
			}
		}
	}
}
