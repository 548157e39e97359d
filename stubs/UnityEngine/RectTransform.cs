// Stand-in for UnityEngine.RectTransform and RectTransformUtility (engine): rect math from anchors, pivot and sizeDelta.
namespace UnityEngine {
	// The rect's own values (anchors, pivot, sizeDelta, anchoredPosition) are the truth; Transform.localPosition
	// is kept equal to anchor reference + anchoredPosition. A localPosition that Transform's own setters changed
	// (position, SetParent keeping the world position) is adopted into anchoredPosition on the next access.
	public class RectTransform : Transform {
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f), m_AnchoredPosition = Vector2.zero;
		Vector3 lastLocal = Vector3.zero;

		/// <summary>
		/// Pull comes before the write because Changed's Push rewrites localPosition from
		/// anchoredPosition. Without it, a localPosition set through Transform would be lost.
		/// </summary>
		public Vector2 anchorMin { get { return m_AnchorMin; } set { if (Same(m_AnchorMin, value)) return; Pull(); m_AnchorMin = value; Changed(); } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { if (Same(m_AnchorMax, value)) return; Pull(); m_AnchorMax = value; Changed(); } }
		public Vector2 pivot { get { return m_Pivot; } set { if (Same(m_Pivot, value)) return; Pull(); m_Pivot = value; Changed(); } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { if (Same(m_SizeDelta, value)) return; Pull(); m_SizeDelta = value; Changed(); } }
		public Vector2 anchoredPosition { get { Pull(); return m_AnchoredPosition; } set { Pull(); m_AnchoredPosition = value; Push(); } }
		public Vector3 anchoredPosition3D {
			get { Pull(); return new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, localPosition.z); }
			set { Pull(); m_AnchoredPosition = new Vector2(value.x, value.y); Vector3 lp = localPosition; localPosition = new Vector3(lp.x, lp.y, value.z); lastLocal = localPosition; Push(); }
		}
		public Vector2 offsetMin {
			get { Pull(); return m_AnchoredPosition - Mul(m_SizeDelta, m_Pivot); }
			set {
				Vector2 d = value - offsetMin;
				m_SizeDelta -= d;
				m_AnchoredPosition += Mul(d, new Vector2(1f - m_Pivot.x, 1f - m_Pivot.y));
				Changed();
			}
		}
		public Vector2 offsetMax {
			get { Pull(); return m_AnchoredPosition + Mul(m_SizeDelta, new Vector2(1f - m_Pivot.x, 1f - m_Pivot.y)); }
			set {
				Vector2 d = value - offsetMax;
				m_SizeDelta += d;
				m_AnchoredPosition += Mul(d, m_Pivot);
				Changed();
			}
		}

		// The rect in this transform's own space: the pivot is at the origin.
		public Rect rect { get { Vector2 s = Size(); return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); } }

		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			int a = (int)axis;
			Vector2 ps = ParentRect().size;
			float stretch = Get(ps, a) * (Get(m_AnchorMax, a) - Get(m_AnchorMin, a));
			Vector2 sd = With(m_SizeDelta, a, size - stretch);
			if (Same(sd, m_SizeDelta)) return;
			Pull();
			m_SizeDelta = sd;
			Changed();
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size) {
			int a = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
			bool far = edge == Edge.Top || edge == Edge.Right;
			float anchor = far ? 1f : 0f;
			Pull();
			float p = Get(m_Pivot, a);
			Vector2 amin = With(m_AnchorMin, a, anchor), amax = With(m_AnchorMax, a, anchor), sd = With(m_SizeDelta, a, size);
			Vector2 ap = With(m_AnchoredPosition, a, far ? -inset - size * (1f - p) : inset + size * p);
			if (Same(amin, m_AnchorMin) && Same(amax, m_AnchorMax) && Same(sd, m_SizeDelta) && Same(ap, m_AnchoredPosition)) return;
			m_AnchorMin = amin; m_AnchorMax = amax; m_SizeDelta = sd; m_AnchoredPosition = ap;
			Changed();
		}

		public void GetLocalCorners(Vector3[] fourCornersArray) {
			if (fourCornersArray == null || fourCornersArray.Length < 4) { Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements."); return; }
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray) {
			if (fourCornersArray == null || fourCornersArray.Length < 4) { Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements."); return; }
			GetLocalCorners(fourCornersArray);
			Sync();
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}

		// ---- internal machinery ----
		static float Get(Vector2 v, int a) { return a == 0 ? v.x : v.y; }
		static Vector2 With(Vector2 v, int a, float f) { if (a == 0) v.x = f; else v.y = f; return v; }
		static bool Same(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		static bool Same(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		static Vector2 Mul(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }

		Rect ParentRect() {
			RectTransform p = parent as RectTransform;
			return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
		}

		Vector2 Size() {
			if (!(parent is RectTransform)) DriveByCanvas();
			Vector2 ps = ParentRect().size;
			return Mul(ps, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
		}

		// A root canvas that is not in world space covers the screen (set once a frame, and on first use).
		int drivenFrame = -1;
		void DriveByCanvas() {
			if (drivenFrame == Time.frameCountValue) return;
			drivenFrame = Time.frameCountValue;
			Canvas c = GetComponent<Canvas>();
			if (c != null && c.enabled && c.renderMode != RenderMode.WorldSpace) c.DriveRootRect(this);
		}

		internal void SetDriven(Vector2 size, Vector3 worldPosition, float scale) {
			// Anchors collapse to (0,0), so the rect size is just size, and Pull adopts the moved
			// localPosition into anchoredPosition. Children are re-placed only when size or
			// anchors changed, not when only position or scale did.
			bool resized = m_SizeDelta.x != size.x || m_SizeDelta.y != size.y || m_AnchorMax.x != m_AnchorMin.x || m_AnchorMax.y != m_AnchorMin.y;
			m_AnchorMin = Vector2.zero; m_AnchorMax = Vector2.zero; m_Pivot = new Vector2(0.5f, 0.5f); m_SizeDelta = size;
			if (!Same(position, worldPosition)) position = worldPosition;
			Vector3 s = new Vector3(scale, scale, scale);
			if (!Same(localScale, s)) localScale = s;
			Pull();
			if (resized) Changed();
		}

		Vector2 AnchorReference() {
			Rect pr = ParentRect();
			return new Vector2(pr.x + pr.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
				pr.y + pr.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
		}

		// Adopts a localPosition changed through Transform since the last sync.
		void Pull() {
			Vector3 lp = localPosition;
			if (!Same(lp, lastLocal)) {
				// Example: a parent rect (-50,-50,100,100) with both anchors at (0,0) gives
				// reference (-50,-50), so a localPosition of (10,5) becomes anchoredPosition
				// (60,55).
				Vector2 r = AnchorReference();
				m_AnchoredPosition = new Vector2(lp.x - r.x, lp.y - r.y);
				lastLocal = lp;
			}
		}

		// Writes localPosition from the anchors and anchoredPosition.
		void Push() {
			Vector3 lp = localPosition;
			Vector2 r = AnchorReference();
			Vector3 n = new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, lp.z);
			if (!Same(n, lp)) localPosition = n;
			lastLocal = n;
		}

		// Brings localPosition up to date (the parent may have been resized or changed).
		internal void Sync() {
			RectTransform p = parent as RectTransform;
			if (p != null) p.Sync();
			Pull();
			Push();
		}

		// After a change of this rect: place it, then its children (their anchors refer to this rect).
		void Changed() {
			Push();
			for (int i = 0; i < childCount; i++) {
				RectTransform c = GetChild(i) as RectTransform;
				// The child's Pull runs first, against this rect's new size, so a localPosition
				// set through Transform survives. Otherwise its anchoredPosition is kept and its
				// Push moves it to the new reference, and then its own children follow.
				if (c != null) { c.Pull(); c.Changed(); }
			}
		}
	}

	public static class RectTransformUtility {
		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		// Where the ray through a screen point meets the plane of the rect. A null camera means screen space overlay.
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint) {
			worldPoint = Vector2.zero;
			Vector3 origin, dir;
			if (cam != null) { Ray ray = cam.ScreenPointToRay(screenPoint); origin = ray.origin; dir = ray.direction; }
			else { origin = new Vector3(screenPoint.x, screenPoint.y, -100f); dir = new Vector3(0f, 0f, 1f); }
			rect.Sync();
			Vector3 normal = rect.rotation * new Vector3(0f, 0f, -1f);
			float den = Dot(dir, normal);
			if (Mathf.Abs(den) < 1e-6f) return false;
			float t = Dot(rect.position - origin, normal) / den;
			// A hit exactly at the origin (t equal to 0) counts here, unlike Unity, where
			// Plane.Raycast returns false in that case.
			if (t < 0f) return false;
			worldPoint = origin + dir * t;
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			localPoint = Vector2.zero;
			Vector3 world;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) {
			Vector2 local;
			if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local)) return false;
			return rect.rect.Contains(local);
		}

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			return cam.WorldToScreenPoint(worldPoint);
		}
	}
}
