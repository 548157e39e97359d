// Stand-in for the UnityEngine.UI layout system (engine uGUI): LayoutElement, layout groups, ContentSizeFitter and LayoutRebuilder doing a plain real layout.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	/// <summary>
	/// Runs a working uGUI-style layout: each ILayoutElement reports min, preferred and flexible
	/// sizes per axis, and LayoutRebuilder collects them from the leaves upward, then sets sizes
	/// from the root downward. Width is done completely before height. ContentSizeFitter resizes
	/// its own rect from those values, and the horizontal and vertical groups place their children
	/// from them.
	/// </summary>
	public interface ILayoutElement {
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour, ILayoutElement {
		public bool ignoreLayout;
		public float minWidth { get; set; } = -1f;
		public float minHeight { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
		public float flexibleWidth { get; set; } = -1f;
		public float flexibleHeight { get; set; } = -1f;
		public int layoutPriority { get; set; } = 1;
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour, ILayoutElement {
		public RectOffset padding = new RectOffset();
		public TextAnchor childAlignment = TextAnchor.UpperLeft;
		protected readonly List<RectTransform> rectChildren = new List<RectTransform>();
		readonly float[] m_Min = new float[2], m_Pref = new float[2], m_Flex = new float[2];

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public virtual void CalculateLayoutInputHorizontal() {
			rectChildren.Clear();
			for (int i = 0; i < transform.childCount; i++) {
				RectTransform c = transform.GetChild(i) as RectTransform;
				if (c != null && c.gameObject.activeInHierarchy && !LayoutRebuilder.IgnoresLayout(c)) rectChildren.Add(c);
			}
		}
		public abstract void CalculateLayoutInputVertical();
		public abstract void SetLayoutHorizontal();
		public abstract void SetLayoutVertical();

		public virtual float minWidth { get { return m_Min[0]; } }
		public virtual float preferredWidth { get { return m_Pref[0]; } }
		public virtual float flexibleWidth { get { return m_Flex[0]; } }
		public virtual float minHeight { get { return m_Min[1]; } }
		public virtual float preferredHeight { get { return m_Pref[1]; } }
		public virtual float flexibleHeight { get { return m_Flex[1]; } }
		public virtual int layoutPriority { get { return 0; } }

		protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis) {
			m_Min[axis] = totalMin; m_Pref[axis] = totalPreferred; m_Flex[axis] = totalFlexible;
		}
		protected float GetTotalMinSize(int axis) { return m_Min[axis]; }
		protected float GetTotalPreferredSize(int axis) { return m_Pref[axis]; }
		protected float GetTotalFlexibleSize(int axis) { return m_Flex[axis]; }

		internal float PaddingSum(int axis) { return axis == 0 ? padding.left + padding.right : padding.top + padding.bottom; }
		internal float PaddingStart(int axis) { return axis == 0 ? padding.left : padding.top; }
		internal float AlignmentOnAxis(int axis) { int a = (int)childAlignment; return axis == 0 ? (a % 3) * 0.5f : (a / 3) * 0.5f; }
		internal float Size(int axis) { Rect r = rectTransform.rect; return axis == 0 ? r.width : r.height; }

		// Where content of this size (without padding) starts, by the child alignment.
		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding) {
			float surplus = Size(axis) - (requiredSpaceWithoutPadding + PaddingSum(axis));
			return PaddingStart(axis) + surplus * AlignmentOnAxis(axis);
		}

		// Places a child from the left (axis 0) or top (axis 1) edge of this rect.
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size) {
			if (rect == null) return;
			rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
		}
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos) {
			if (rect == null) return;
			Vector2 sd = rect.sizeDelta;
			SetChildAlongAxis(rect, axis, pos, axis == 0 ? sd.x : sd.y);
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup {
		public float spacing;
		public bool childForceExpandWidth = true;
		public bool childForceExpandHeight = true;
		public bool childControlWidth = true;
		public bool childControlHeight = true;

		bool Controls(int axis) { return axis == 0 ? childControlWidth : childControlHeight; }
		bool Expands(int axis) { return axis == 0 ? childForceExpandWidth : childForceExpandHeight; }

		void ChildSizes(RectTransform c, int axis, out float min, out float pref, out float flex) {
			if (Controls(axis)) { min = LayoutRebuilder.GetMinSize(c, axis); pref = LayoutRebuilder.GetPreferredSize(c, axis); flex = LayoutRebuilder.GetFlexibleSize(c, axis); }
			else { Vector2 sd = c.sizeDelta; min = pref = axis == 0 ? sd.x : sd.y; flex = 0f; }
			if (Expands(axis)) flex = Mathf.Max(flex, 1f);
		}

		protected void CalcAlongAxis(int axis, bool isVertical) {
			float pad = PaddingSum(axis);
			float totalMin = pad, totalPref = pad, totalFlex = 0f;
			bool across = isVertical ^ (axis == 1);
			foreach (RectTransform c in rectChildren) {
				float min, pref, flex;
				ChildSizes(c, axis, out min, out pref, out flex);
				if (across) { totalMin = Mathf.Max(min + pad, totalMin); totalPref = Mathf.Max(pref + pad, totalPref); totalFlex = Mathf.Max(flex, totalFlex); }
				else { totalMin += min + spacing; totalPref += pref + spacing; totalFlex += flex; }
			}
			if (!across && rectChildren.Count > 0) { totalMin -= spacing; totalPref -= spacing; }
			totalPref = Mathf.Max(totalMin, totalPref);
			SetLayoutInputForAxis(totalMin, totalPref, totalFlex, axis);
		}

		protected void SetChildrenAlongAxis(int axis, bool isVertical) {
			float size = Size(axis);
			bool across = isVertical ^ (axis == 1);
			float align = AlignmentOnAxis(axis);
			if (across) {
				float inner = size - PaddingSum(axis);
				foreach (RectTransform c in rectChildren) {
					float min, pref, flex;
					ChildSizes(c, axis, out min, out pref, out flex);
					float required = Mathf.Clamp(inner, min, flex > 0f ? size : pref);
					float start = GetStartOffset(axis, required);
					if (Controls(axis)) SetChildAlongAxis(c, axis, start, required);
					else { Vector2 sd = c.sizeDelta; float own = axis == 0 ? sd.x : sd.y; SetChildAlongAxis(c, axis, start + (required - own) * align); }
				}
				return;
			}
			float pos = PaddingStart(axis);
			float totalPref = GetTotalPreferredSize(axis), totalMin = GetTotalMinSize(axis), totalFlex = GetTotalFlexibleSize(axis);
			float perFlex = 0f;
			float surplus = size - totalPref;
			if (surplus > 0f) {
				if (totalFlex == 0f) pos = GetStartOffset(axis, totalPref - PaddingSum(axis));
				else perFlex = surplus / totalFlex;
			}
			float lerp = totalMin != totalPref ? Mathf.Clamp01((size - totalMin) / (totalPref - totalMin)) : 0f;
			foreach (RectTransform c in rectChildren) {
				float min, pref, flex;
				ChildSizes(c, axis, out min, out pref, out flex);
				float childSize = min + (pref - min) * lerp + flex * perFlex;
				if (Controls(axis)) SetChildAlongAxis(c, axis, pos, childSize);
				else { Vector2 sd = c.sizeDelta; float own = axis == 0 ? sd.x : sd.y; SetChildAlongAxis(c, axis, pos + (childSize - own) * align); }
				pos += childSize + spacing;
			}
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup {
		public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); CalcAlongAxis(0, false); }
		public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, false); }
		public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, false); }
		public override void SetLayoutVertical() { SetChildrenAlongAxis(1, false); }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup {
		public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); CalcAlongAxis(0, true); }
		public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, true); }
		public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, true); }
		public override void SetLayoutVertical() { SetChildrenAlongAxis(1, true); }
	}

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour {
		public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }
		public FitMode horizontalFit = FitMode.Unconstrained;
		public FitMode verticalFit = FitMode.Unconstrained;

		public virtual void SetLayoutHorizontal() { Fit(0); }
		public virtual void SetLayoutVertical() { Fit(1); }

		void Fit(int axis) {
			FitMode mode = axis == 0 ? horizontalFit : verticalFit;
			if (mode == FitMode.Unconstrained) return;
			RectTransform rt = transform as RectTransform;
			float size = mode == FitMode.MinSize ? LayoutRebuilder.GetMinSize(rt, axis) : LayoutRebuilder.GetPreferredSize(rt, axis);
			rt.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
		}
	}

	// Runs the layout of a subtree: sizes are gathered bottom-up, then set top-down, width before height (heights may depend on widths).
	public class LayoutRebuilder {
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { Rebuild(layoutRoot); }
		// The layout of every canvas runs each frame, so marking needs no record.
		public static void MarkLayoutForRebuild(RectTransform rect) { }

		internal static void Rebuild(RectTransform root) {
			if (root == null || !root.gameObject.activeInHierarchy) return;
			Gather(root, 0); Apply(root, 0);
			Gather(root, 1); Apply(root, 1);
		}

		static IEnumerable<RectTransform> Children(RectTransform rt) {
			for (int i = 0; i < rt.childCount; i++) { RectTransform c = rt.GetChild(i) as RectTransform; if (c != null && c.gameObject.activeSelf) yield return c; }
		}

		static void Gather(RectTransform rt, int axis) {
			foreach (RectTransform c in Children(rt)) Gather(c, axis);
			foreach (ILayoutElement e in Elements(rt)) { if (axis == 0) e.CalculateLayoutInputHorizontal(); else e.CalculateLayoutInputVertical(); }
		}

		/// <summary>
		/// Only ContentSizeFitter is run as a size controller ahead of the groups here, unlike
		/// Unity, which runs every enabled ILayoutSelfController (such as AspectRatioFitter) at
		/// this step.
		/// </summary>
		static void Apply(RectTransform rt, int axis) {
			foreach (Component c in rt.GetComponents<Component>()) {
				Behaviour b = c as Behaviour;
				if (b == null || !b.isActiveAndEnabled) continue;
				ContentSizeFitter f = c as ContentSizeFitter;
				if (f != null) { if (axis == 0) f.SetLayoutHorizontal(); else f.SetLayoutVertical(); }
			}
			foreach (Component c in rt.GetComponents<Component>()) {
				LayoutGroup g = c as LayoutGroup;
				if (g == null || !g.isActiveAndEnabled) continue;
				if (axis == 0) g.SetLayoutHorizontal(); else g.SetLayoutVertical();
			}
			foreach (RectTransform c in Children(rt)) Apply(c, axis);
		}

		static List<ILayoutElement> Elements(RectTransform rt) {
			var list = new List<ILayoutElement>();
			foreach (Component c in rt.GetComponents<Component>()) {
				ILayoutElement e = c as ILayoutElement;
				Behaviour b = c as Behaviour;
				if (e != null && (b == null || b.isActiveAndEnabled)) list.Add(e);
			}
			return list;
		}

		internal static bool IgnoresLayout(RectTransform rt) {
			foreach (LayoutElement e in rt.GetComponents<LayoutElement>()) if (e.isActiveAndEnabled && e.ignoreLayout) return true;
			return false;
		}

		// The value of the highest-priority element that sets it (not negative); among equals the largest.
		static float Property(RectTransform rt, System.Func<ILayoutElement, float> get, float fallback) {
			if (rt == null) return 0f;
			float best = fallback; int prio = int.MinValue;
			foreach (ILayoutElement e in Elements(rt)) {
				float v = get(e);
				if (v < 0f) continue;
				if (e.layoutPriority > prio) { prio = e.layoutPriority; best = v; }
				else if (e.layoutPriority == prio && v > best) best = v;
			}
			return best;
		}

		internal static float GetMinSize(RectTransform rt, int axis) { return Property(rt, e => axis == 0 ? e.minWidth : e.minHeight, 0f); }
		internal static float GetPreferredSize(RectTransform rt, int axis) {
			return Mathf.Max(GetMinSize(rt, axis), Property(rt, e => axis == 0 ? e.preferredWidth : e.preferredHeight, 0f));
		}
		internal static float GetFlexibleSize(RectTransform rt, int axis) { return Property(rt, e => axis == 0 ? e.flexibleWidth : e.flexibleHeight, 0f); }
	}
}
