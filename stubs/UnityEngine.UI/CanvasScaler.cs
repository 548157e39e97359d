// Stand-in for UnityEngine.UI CanvasScaler and GraphicRaycaster (engine uGUI): canvas scale, and the pointer raycast over graphics.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour {
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
		public float referencePixelsPerUnit = 100f;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
		public float matchWidthOrHeight;
		float m_ScaleFactor = 1f;
		public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = Mathf.Max(0.01f, value); Canvas c = GetComponent<Canvas>(); if (c != null) c.Redrive(); } }

		// The canvas's scale: the set factor, or the screen against the reference resolution (log-blended by the match).
		internal float ComputeScale() {
			// ConstantPhysicalSize gives the set factor here, unlike Unity, which scales by the
			// screen DPI; the expand and shrink match modes are not offered, only the width-height
			// blend.
			if (uiScaleMode != ScaleMode.ScaleWithScreenSize || referenceResolution.x <= 0f || referenceResolution.y <= 0f) return m_ScaleFactor;
			float lw = (float)System.Math.Log(Screen.width / referenceResolution.x, 2.0), lh = (float)System.Math.Log(Screen.height / referenceResolution.y, 2.0);
			return Mathf.Pow(2f, lw + (lh - lw) * matchWidthOrHeight);
		}
	}

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : UIBehaviour {
		public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }
		public bool ignoreReversedGraphics = true;
		/// <summary>
		/// Never read here, so nothing blocks the raycast, unlike Unity, where 2D or 3D colliders
		/// in front can block graphics.
		/// </summary>
		public BlockingObjects blockingObjects = BlockingObjects.None;

		struct Hit { public RaycastResult result; public int order; }

		// Raycast-target graphics under a screen point on every active canvas that has an enabled raycaster, topmost first:
		// higher canvas sorting order first, then later in drawing order (hierarchy order) first.
		internal static List<RaycastResult> RaycastScreen(Vector2 screenPoint) {
			Canvas.UpdateCanvasesOncePerFrame();
			var hits = new List<Hit>();
			int order = 0;
			foreach (Canvas root in Canvas.ActiveRootCanvases()) Walk(root.transform, root, null, screenPoint, hits, ref order);
			hits.Sort((a, b) => {
				int s = b.result.sortingOrder.CompareTo(a.result.sortingOrder);
				return s != 0 ? s : b.order.CompareTo(a.order);
			});
			var list = new List<RaycastResult>();
			foreach (Hit h in hits) list.Add(h.result);
			return list;
		}

		static void Walk(Transform t, Canvas canvas, GraphicRaycaster raycaster, Vector2 sp, List<Hit> hits, ref int order) {
			if (!t.gameObject.activeSelf) return;
			Canvas c = t.GetComponent<Canvas>();
			if (c != null && c.enabled) { canvas = c; raycaster = t.GetComponent<GraphicRaycaster>(); }
			if (raycaster != null && raycaster.enabled) {
				Canvas root = canvas.rootCanvas;
				Camera cam = root.renderMode == RenderMode.WorldSpace ? root.worldCamera : null;
				foreach (Graphic g in t.GetComponents<Graphic>()) {
					int o = order++;
					if (!g.enabled || !g.raycastTarget || g.rectTransform == null) continue;
					if (raycaster.ignoreReversedGraphics && Reversed(t, cam)) continue;
					if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, sp, cam)) continue;
					if (!CanvasGroup.Allows(t, false) || !InsideMasks(t, sp, cam)) continue;
					Vector3 world;
					RectTransformUtility.ScreenPointToWorldPointInRectangle(g.rectTransform, sp, cam, out world);
					hits.Add(new Hit { order = o, result = new RaycastResult { gameObject = g.gameObject, sortingOrder = canvas.EffectiveSortingOrder, depth = o, screenPosition = sp, worldPosition = world } });
				}
			}
			for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), canvas, raycaster, sp, hits, ref order);
		}

		// A graphic facing away from the viewer.
		static bool Reversed(Transform t, Camera cam) {
			Vector3 fwd = new Vector3(0f, 0f, 1f), f = t.rotation * fwd;
			Vector3 view = cam != null ? cam.transform.rotation * fwd : fwd;
			return f.x * view.x + f.y * view.y + f.z * view.z <= 0f;
		}

		static bool InsideMasks(Transform t, Vector2 sp, Camera cam) {
			for (Transform p = t; p != null; p = p.parent) {
				Mask m = p.GetComponent<Mask>();
				if (m != null && m.isActiveAndEnabled && !m.IsRaycastLocationValid(sp, cam)) return false;
				if (p.GetComponent<Canvas>() != null && p.GetComponent<Canvas>().isRootCanvas) break;
			}
			return true;
		}
	}
}
