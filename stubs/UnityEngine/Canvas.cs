// Stand-in for UnityEngine.Canvas, CanvasGroup and RenderMode (engine): canvas settings, the screen rect of a root canvas, the layout pass.
using System.Collections.Generic;

namespace UnityEngine {
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour {
		RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
		public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; Redrive(); } }
		public bool pixelPerfect;
		public bool overrideSorting;
		public int sortingOrder;
		public Camera worldCamera;
		float m_ScaleFactor = 1f;

		// A canvas scaler on the same object decides the scale of a screen-space canvas.
		public float scaleFactor {
			get { var s = GetComponent<UnityEngine.UI.CanvasScaler>(); return (s != null && s.enabled) ? s.ComputeScale() : m_ScaleFactor; }
			set { m_ScaleFactor = Mathf.Max(0.0001f, value); Redrive(); }
		}

		// A change of mode or scale applies at once to a screen-space root canvas.
		internal void Redrive() { RectTransform rt = transform as RectTransform; if (rt != null && enabled) DriveRootRect(rt); }

		public bool isRootCanvas { get { return FindParentCanvas(transform.parent) == null; } }

		public Canvas rootCanvas {
			get { Canvas c = this, p; while ((p = FindParentCanvas(c.transform.parent)) != null) c = p; return c; }
		}

		// The screen area the canvas covers, in pixels.
		public Rect pixelRect {
			get {
				if (renderMode == RenderMode.ScreenSpaceCamera && worldCamera != null) return worldCamera.pixelRect;
				return new Rect(0f, 0f, Screen.width, Screen.height);
			}
		}

		// Sorting order that counts for drawing and raycasts: a nested canvas takes its root's unless it overrides.
		internal int EffectiveSortingOrder { get { return (isRootCanvas || overrideSorting) ? sortingOrder : rootCanvas.sortingOrder; } }

		static Canvas FindParentCanvas(Transform t) {
			for (; t != null; t = t.parent) {
				Canvas c = t.GetComponent<Canvas>();
				if (c != null && c.enabled) return c;
			}
			return null;
		}

		// A root screen-space canvas covers the screen: world units are screen pixels.
		internal void DriveRootRect(RectTransform rt) {
			if (!isRootCanvas || renderMode == RenderMode.WorldSpace) return;
			float s = scaleFactor;
			Rect pr = pixelRect;
			rt.SetDriven(new Vector2(pr.width / s, pr.height / s), new Vector3(pr.x + pr.width * 0.5f, pr.y + pr.height * 0.5f, 0f), s);
		}

		// Runs the layout pass of every active root canvas (the frame loop calls it once per frame, after LateUpdate).
		public static void ForceUpdateCanvases() {
			s_LastLayoutFrame = Time.frameCountValue;
			foreach (Canvas c in ActiveRootCanvases()) {
				RectTransform rt = c.transform as RectTransform;
				if (rt == null) continue;
				c.DriveRootRect(rt);
				UnityEngine.UI.LayoutRebuilder.Rebuild(rt);
			}
		}

		static int s_LastLayoutFrame = -1;
		// Before a pointer raycast: the layout is brought up to date once a frame.
		internal static void UpdateCanvasesOncePerFrame() {
			if (s_LastLayoutFrame == Time.frameCountValue) return;
			ForceUpdateCanvases();
		}

		internal static List<Canvas> ActiveRootCanvases() {
			var list = new List<Canvas>();
			foreach (Canvas c in Object.FindObjectsOfType<Canvas>())
				if (c.isActiveAndEnabled && c.isRootCanvas) list.Add(c);
			return list;
		}
	}

	public sealed class CanvasGroup : Behaviour {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;

		// Whether the groups above a transform let raycasts through (and, with interactable, input).
		internal static bool Allows(Transform t, bool forInteraction) {
			for (; t != null; t = t.parent) {
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>()) {
					if (!g.enabled) continue;
					if (!g.blocksRaycasts || (forInteraction && !g.interactable)) return false;
					if (g.ignoreParentGroups) return true;
				}
			}
			return true;
		}
	}
}
