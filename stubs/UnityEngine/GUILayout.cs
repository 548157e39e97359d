// Stand-in for UnityEngine.GUILayout and GUILayoutUtility (engine): automatic layout, measured in the Layout pass and replayed in the others.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GUILayout {
		static GUIContent Content(string text) { return new GUIContent(text); }
		static GUIContent Content(Texture image) { return new GUIContent(image); }

		public static void Label(string text, params GUILayoutOption[] options) { Label(Content(text), GUI.skin.label, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(Content(image), GUI.skin.label, options); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(Content(text), style, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(Content(image), style, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(GUILayoutUtility.GetRect(content, style, options), content, style); }

		public static void Box(string text, params GUILayoutOption[] options) { Box(Content(text), GUI.skin.box, options); }
		public static void Box(Texture image, params GUILayoutOption[] options) { Box(Content(image), GUI.skin.box, options); }
		public static void Box(GUIContent content, params GUILayoutOption[] options) { Box(content, GUI.skin.box, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(Content(text), style, options); }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { Box(Content(image), style, options); }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Box(GUILayoutUtility.GetRect(content, style, options), content, style); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(Content(text), GUI.skin.button, options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(Content(image), GUI.skin.button, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(Content(text), style, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(Content(image), style, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(GUILayoutUtility.GetRect(content, style, options), content, style); }

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			return HorizontalSlider(value, leftValue, rightValue, GUI.skin.horizontalSlider, GUI.skin.horizontalSliderThumb, options);
		}
		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) {
			var r = GUILayoutUtility.GetRect(new GUIContent(), slider, options);
			return GUI.HorizontalSlider(r, value, leftValue, rightValue, slider, thumb);
		}

		public static void Space(float pixels) { GUILayoutUtility.AddSpace(pixels, false); }
		public static void FlexibleSpace() { GUILayoutUtility.AddSpace(0f, true); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(false, new GUIContent(), GUIStyle.none, options); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(false, new GUIContent(), style, options); }
		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(false, Content(text), style, options); }
		public static void EndHorizontal() { GUILayoutUtility.EndGroup(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(true, new GUIContent(), GUIStyle.none, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(true, new GUIContent(), style, options); }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { GUILayoutUtility.BeginGroup(true, Content(text), style, options); }
		public static void EndVertical() { GUILayoutUtility.EndGroup(); }

		public static void BeginArea(Rect screenRect) { GUILayoutUtility.BeginArea(screenRect, new GUIContent(), GUIStyle.none); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { GUILayoutUtility.BeginArea(screenRect, new GUIContent(), style); }
		public static void EndArea() { GUILayoutUtility.EndArea(); }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MaxWidth, maxWidth); }
	}

	public class GUILayoutUtility {
		// One laid-out item: a control, a space or a group.
		internal class Entry {
			public float minW, maxW, minH, maxH, stretchW, stretchH;
			public bool capW, capH, wrap;
			public float ml, mr, mt, mb;
			public GUIStyle style;
			public GUIContent content;
			public GUILayoutOption[] options;
			public Rect rect;

			public virtual void CalcWidth() { }
			public virtual void SetHorizontal(float x, float w) { rect.x = x; rect.width = w; }
			public virtual void CalcHeight() {
				if (!wrap) return;
				minH = maxH = style.CalcHeight(content, rect.width);
				ApplyOptions(this, false, true);
			}
			public virtual void SetVertical(float y, float h) { rect.y = y; rect.height = h; }
		}

		internal class Group : Entry {
			public bool vertical, fixedRect;
			public readonly List<Entry> items = new List<Entry>();
			public int cursor;

			float PadL { get { return style.padding.left; } }
			float PadR { get { return style.padding.right; } }
			float PadT { get { return style.padding.top; } }
			float PadB { get { return style.padding.bottom; } }

			// Sums along the group's axis with neighbouring margins collapsed; maxima across it.
			public override void CalcWidth() {
				foreach (var i in items) i.CalcWidth();
				float min = 0f, max = 0f, stretch = 0f;
				if (vertical) {
					foreach (var i in items) { min = Math.Max(min, i.minW + i.ml + i.mr); max = Math.Max(max, i.maxW + i.ml + i.mr); stretch = Math.Max(stretch, i.stretchW); }
				} else {
					float prevMargin = 0f;
					for (int n = 0; n < items.Count; n++) {
						var i = items[n];
						float gap = n == 0 ? i.ml : Math.Max(prevMargin, i.ml);
						min += gap + i.minW; max += gap + i.maxW; stretch += i.stretchW;
						prevMargin = i.mr;
					}
					if (items.Count > 0) { min += prevMargin; max += prevMargin; }
				}
				minW = min + PadL + PadR; maxW = max + PadL + PadR;
				stretchW = Math.Max(stretch, style.stretchWidth ? 1f : 0f);
				if (style.fixedWidth > 0f) { minW = maxW = style.fixedWidth; stretchW = 0f; }
				ApplyOptions(this, true, false);
			}

			public override void SetHorizontal(float x, float w) {
				base.SetHorizontal(x, w);
				float x0 = x + PadL, avail = w - PadL - PadR;
				if (vertical) {
					foreach (var i in items) {
						float cw = avail - i.ml - i.mr;
						cw = i.stretchW > 0f ? (i.capW ? Math.Min(cw, i.maxW) : cw) : Math.Min(i.maxW, Math.Max(i.minW, cw));
						i.SetHorizontal(x0 + i.ml, cw);
					}
				} else Distribute(items, x0, avail, true);
			}

			public override void CalcHeight() {
				foreach (var i in items) i.CalcHeight();
				float min = 0f, max = 0f, stretch = 0f;
				if (!vertical) {
					foreach (var i in items) { min = Math.Max(min, i.minH + i.mt + i.mb); max = Math.Max(max, i.maxH + i.mt + i.mb); stretch = Math.Max(stretch, i.stretchH); }
				} else {
					float prevMargin = 0f;
					for (int n = 0; n < items.Count; n++) {
						var i = items[n];
						float gap = n == 0 ? i.mt : Math.Max(prevMargin, i.mt);
						min += gap + i.minH; max += gap + i.maxH; stretch += i.stretchH;
						prevMargin = i.mb;
					}
					if (items.Count > 0) { min += prevMargin; max += prevMargin; }
				}
				minH = min + PadT + PadB; maxH = max + PadT + PadB;
				stretchH = Math.Max(stretch, style.stretchHeight ? 1f : 0f);
				if (style.fixedHeight > 0f) { minH = maxH = style.fixedHeight; stretchH = 0f; }
				ApplyOptions(this, false, true);
			}

			public override void SetVertical(float y, float h) {
				base.SetVertical(y, h);
				float y0 = y + PadT, avail = h - PadT - PadB;
				if (!vertical) {
					foreach (var i in items) {
						float ch = avail - i.mt - i.mb;
						ch = i.stretchH > 0f ? (i.capH ? Math.Min(ch, i.maxH) : ch) : Math.Min(i.maxH, Math.Max(i.minH, ch));
						i.SetVertical(y0 + i.mt, ch);
					}
				} else Distribute(items, y0, avail, false);
			}

			// Along the axis: each item gets its preferred size when there is room (shrinking towards its minimum when there is not),
			// and what is left goes to the stretching items by their weight.
			static void Distribute(List<Entry> items, float start, float avail, bool horizontal) {
				int count = items.Count;
				if (count == 0) return;
				var gaps = new float[count + 1];
				float margins = 0f, sumMin = 0f, sumMax = 0f, sumStretch = 0f;
				for (int n = 0; n < count; n++) {
					var i = items[n];
					float before = horizontal ? i.ml : i.mt;
					gaps[n] = n == 0 ? before : Math.Max(horizontal ? items[n - 1].mr : items[n - 1].mb, before);
					margins += gaps[n];
					sumMin += horizontal ? i.minW : i.minH; sumMax += horizontal ? i.maxW : i.maxH;
					sumStretch += horizontal ? i.stretchW : i.stretchH;
				}
				gaps[count] = horizontal ? items[count - 1].mr : items[count - 1].mb;
				float room = avail - margins - gaps[count];
				float t = room <= sumMin ? 0f : room >= sumMax ? 1f : (room - sumMin) / (sumMax - sumMin);
				float extra = Math.Max(0f, room - sumMax);
				float pos = start;
				for (int n = 0; n < count; n++) {
					var i = items[n];
					float lo = horizontal ? i.minW : i.minH, hi = horizontal ? i.maxW : i.maxH, st = horizontal ? i.stretchW : i.stretchH;
					float size = lo + (hi - lo) * t;
					if (sumStretch > 0f && st > 0f) {
						size += extra * st / sumStretch;
						if (horizontal ? i.capW : i.capH) size = Math.Min(size, hi);
					}
					pos += gaps[n];
					if (horizontal) i.SetHorizontal(pos, size); else i.SetVertical(pos, size);
					pos += size;
				}
			}
		}

		static void ApplyOptions(Entry e, bool width, bool height) {
			if (e.options == null) return;
			foreach (var o in e.options) {
				if (o == null) continue;
				switch (o.kind) {
					case GUILayoutOption.Kind.Width: if (width) { e.minW = e.maxW = o.value; e.stretchW = 0f; } break;
					case GUILayoutOption.Kind.MinWidth: if (width) { e.minW = o.value; if (e.maxW < o.value) e.maxW = o.value; } break;
					case GUILayoutOption.Kind.MaxWidth: if (width) { e.maxW = o.value; if (e.minW > o.value) e.minW = o.value; e.capW = true; } break;
					case GUILayoutOption.Kind.ExpandWidth: if (width) e.stretchW = o.value != 0f ? 1f : 0f; break;
					case GUILayoutOption.Kind.Height: if (height) { e.minH = e.maxH = o.value; e.stretchH = 0f; } break;
					case GUILayoutOption.Kind.MinHeight: if (height) { e.minH = o.value; if (e.maxH < o.value) e.maxH = o.value; } break;
					case GUILayoutOption.Kind.MaxHeight: if (height) { e.maxH = o.value; if (e.minH > o.value) e.minH = o.value; e.capH = true; } break;
					case GUILayoutOption.Kind.ExpandHeight: if (height) e.stretchH = o.value != 0f ? 1f : 0f; break;
				}
			}
		}

		// The layout of one OnGUI caller, or of one window or area of it.
		class Cache {
			public Group root;
			public readonly List<Group> areas = new List<Group>();
			public int areaIndex;
			public readonly Stack<Group> stack = new Stack<Group>();
			public Rect lastRect;
			public Group Current { get { return stack.Count > 0 ? stack.Peek() : root; } }
		}
		static readonly Dictionary<object, Cache> caches = new Dictionary<object, Cache>();
		static readonly Stack<Cache> openCaches = new Stack<Cache>();
		static Cache cache;
		static bool layoutPass;

		static Cache Open(object key, Group root) {
			Cache c;
			if (!caches.TryGetValue(key, out c)) caches[key] = c = new Cache { root = root };
			if (layoutPass) { c.root = root; c.areas.Clear(); }
			c.root.cursor = 0;
			c.areaIndex = 0;
			c.stack.Clear();
			c.lastRect = new Rect(0f, 0f, 1f, 1f);
			return c;
		}
		static Group NewGroup(bool vertical, GUIStyle style, GUIContent content, GUILayoutOption[] options) {
			var g = new Group { vertical = vertical, style = style ?? GUIStyle.none, content = content, options = options };
			g.ml = g.style.margin.left; g.mr = g.style.margin.right; g.mt = g.style.margin.top; g.mb = g.style.margin.bottom;
			return g;
		}
		static void LayoutFixed(Group g, Rect r) {
			g.CalcWidth(); g.SetHorizontal(r.x, r.width);
			g.CalcHeight(); g.SetVertical(r.y, r.height);
		}

		internal static void Begin(object owner, bool isLayout) {
			layoutPass = isLayout;
			openCaches.Clear();
			cache = Open(owner, NewGroup(true, GUIStyle.none, null, null));
		}
		internal static void End() {
			if (layoutPass && cache != null) {
				var g = cache.root;
				g.CalcWidth(); g.SetHorizontal(0f, Math.Min(Screen.width, g.maxW));
				g.CalcHeight(); g.SetVertical(0f, Math.Min(Screen.height, g.maxH));
			}
			cache = null;
			openCaches.Clear();
		}

		// A GUI.Window lays out its content inside the window rect with the window style's padding.
		internal static void BeginWindow(object key, Rect windowRect, GUIStyle style) {
			openCaches.Push(cache);
			var root = NewGroup(true, style, null, null);
			root.fixedRect = true;
			cache = Open(key, root);
			cache.root.rect = new Rect(0f, 0f, windowRect.width, windowRect.height);
		}
		internal static void EndWindow() {
			if (layoutPass) LayoutFixed(cache.root, cache.root.rect);
			cache = openCaches.Count > 0 ? openCaches.Pop() : null;
		}

		internal static void BeginArea(Rect screenRect, GUIContent content, GUIStyle style) {
			Group g;
			if (layoutPass || cache.areaIndex >= cache.areas.Count) {
				g = NewGroup(true, style, content, null);
				g.fixedRect = true;
				if (layoutPass) cache.areas.Add(g);
			} else g = cache.areas[cache.areaIndex];
			cache.areaIndex++;
			g.cursor = 0;
			g.rect = new Rect(0f, 0f, screenRect.width, screenRect.height);
			GUI.BeginGroup(screenRect, content.text, style);
			cache.stack.Push(g);
		}
		internal static void EndArea() {
			if (cache.stack.Count == 0) return;
			var g = cache.stack.Pop();
			if (layoutPass) LayoutFixed(g, g.rect);
			GUI.EndGroup();
		}

		internal static void BeginGroup(bool vertical, GUIContent content, GUIStyle style, GUILayoutOption[] options) {
			var parent = cache.Current;
			Group g;
			if (layoutPass) {
				g = NewGroup(vertical, style, content, options);
				parent.items.Add(g);
			} else {
				// A group call with no matching group from the Layout pass gets a fresh,
				// unlaid-out group here, whose rect stays at its default, instead of the
				// "Mismatched LayoutGroup" ArgumentException that Unity throws.
				g = parent.cursor < parent.items.Count ? parent.items[parent.cursor] as Group : null;
				parent.cursor++;
				if (g == null) g = NewGroup(vertical, style, content, options);
			}
			g.cursor = 0;
			cache.stack.Push(g);
			if (style != null && style != GUIStyle.none || content.text.Length > 0) GUI.Box(g.rect, content, style);
		}
		internal static void EndGroup() {
			if (cache.stack.Count == 0) return;
			var g = cache.stack.Pop();
			cache.lastRect = g.rect;
		}

		internal static void AddSpace(float pixels, bool flexible) {
			var parent = cache.Current;
			if (layoutPass) {
				var e = new Entry { style = GUIStyle.none };
				if (parent.vertical) { e.minH = e.maxH = pixels; e.stretchH = flexible ? 10000f : 0f; }
				else { e.minW = e.maxW = pixels; e.stretchW = flexible ? 10000f : 0f; }
				parent.items.Add(e);
			} else parent.cursor++;
		}

		internal static Rect GetRect(GUIContent content, GUIStyle style, GUILayoutOption[] options) {
			var parent = cache.Current;
			if (layoutPass) {
				style = style ?? GUIStyle.none;
				var size = style.CalcSize(content);
				var e = new Entry { style = style, content = content, options = options };
				e.maxW = size.x;
				e.minW = style.wordWrap && style.fixedWidth <= 0f ? Math.Min(size.x, style.LongestWordWidth(content) + style.padding.left + style.padding.right) : size.x;
				e.minH = e.maxH = size.y;
				e.stretchW = style.fixedWidth > 0f ? 0f : style.stretchWidth ? 1f : 0f;
				e.stretchH = style.fixedHeight > 0f ? 0f : style.stretchHeight ? 1f : 0f;
				e.wrap = style.wordWrap && style.fixedHeight <= 0f;
				e.ml = style.margin.left; e.mr = style.margin.right; e.mt = style.margin.top; e.mb = style.margin.bottom;
				ApplyOptions(e, true, true);
				parent.items.Add(e);
				return cache.lastRect = new Rect(0f, 0f, 1f, 1f);
			}
			// A control with no entry recorded in the Layout pass, for example when the OnGUI code
			// took a different path between passes, gets an all-zero rect here, where Unity throws
			// an ArgumentException about getting a control's position in a group with too few
			// controls.
			var entry = parent.cursor < parent.items.Count ? parent.items[parent.cursor] : null;
			parent.cursor++;
			return cache.lastRect = entry != null ? entry.rect : new Rect(0f, 0f, 0f, 0f);
		}

		public static Rect GetLastRect() { return cache != null ? cache.lastRect : new Rect(0f, 0f, 1f, 1f); }
	}
}
