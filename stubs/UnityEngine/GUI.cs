// Stand-in for UnityEngine.GUI and GUIUtility (engine): immediate-mode controls that record what the frame draws and answer the device's clicks.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class GUI {
		// What the last Repaint pass drew, in screen GUI space (y down), clipped to the visible part.
		public sealed class Record {
			public string kind, text, image, style;
			public Rect rect;
			// GUI.color's alpha when it was drawn: at 0 nothing shows.
			public float alpha;
			public override string ToString() { return kind + " '" + text + "'" + (string.IsNullOrEmpty(image) ? "" : " image=" + image) + (string.IsNullOrEmpty(style) ? "" : " style=" + style) + " " + rect; }
		}
		public static readonly List<Record> records = new List<Record>();

		static GUISkin defaultSkin, currentSkin;
		public static GUISkin skin {
			get { return currentSkin ?? (defaultSkin ?? (defaultSkin = new GUISkin())); }
			set { currentSkin = value; }
		}
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static bool changed;
		public static int depth;

		public delegate void WindowFunction(int id);

		// GUI space: local = absolute - group origin; screen = absolute * scale + offset (the matrix that ScaleAroundPivot builds).
		internal static Vector2 scale = new Vector2(1f, 1f), offset;
		static Vector2 origin;
		static Rect clip;
		struct GroupState { public Vector2 origin; public Rect clip; }
		static readonly Stack<GroupState> groups = new Stack<GroupState>();
		static int controlBase, controlCounter;
		internal static int hotControl;
		static object currentOwner;
		static readonly Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();
		static Rect currentWindowRect;
		static object currentWindowKey, dragWindowKey;

		internal static Vector2 LocalToScreen(Vector2 p) { return new Vector2((p.x + origin.x) * scale.x + offset.x, (p.y + origin.y) * scale.y + offset.y); }
		internal static Vector2 ScreenToLocal(Vector2 p) { return new Vector2((p.x - offset.x) / scale.x - origin.x, (p.y - offset.y) / scale.y - origin.y); }
		internal static Vector2 LocalToAbsolute(Vector2 p) { return p + origin; }
		internal static Rect ToScreen(Rect r) { var p = LocalToScreen(r.position); return new Rect(p.x, p.y, r.width * scale.x, r.height * scale.y); }
		// Windows are in front of the rest: a point over a window (as laid out in the Layout pass before) hits nothing behind it.
		static bool Hit(Rect screenRect, Event e) {
			if (!clip.Contains(e.screenMouse) || !screenRect.Contains(e.screenMouse)) return false;
			for (int i = windowIndex + 1; i < windowRects.Count; i++) if (windowRects[i].Value.Contains(e.screenMouse)) return false;
			return true;
		}
		// The windows of the last Layout pass in drawing order (the last one is in front).
		static readonly List<KeyValuePair<object, Rect>> windowRects = new List<KeyValuePair<object, Rect>>();
		static int windowIndex = -1;
		static Rect Intersect(Rect a, Rect b) {
			float x0 = Math.Max(a.xMin, b.xMin), y0 = Math.Max(a.yMin, b.yMin), x1 = Math.Min(a.xMax, b.xMax), y1 = Math.Min(a.yMax, b.yMax);
			return new Rect(x0, y0, Math.Max(0f, x1 - x0), Math.Max(0f, y1 - y0));
		}
		internal static int NextControlID() { return controlBase + ++controlCounter; }

		static void PushGroup(Vector2 newOrigin, Rect screenClip) {
			groups.Push(new GroupState { origin = origin, clip = clip });
			origin = newOrigin;
			clip = Intersect(clip, screenClip);
		}
		static void PopGroup() {
			if (groups.Count == 0) return;
			var g = groups.Pop();
			origin = g.origin; clip = g.clip;
		}

		internal static void Draw(string kind, Rect localRect, GUIContent content, GUIStyle style) {
			// With no current event this only returns, whereas Unity throws an ArgumentException
			// for GUI calls made outside OnGUI.
			if (Event.current == null || Event.current.type != EventType.Repaint) return;
			var sr = ToScreen(localRect);
			var visible = Intersect(sr, clip);
			if ((visible.width <= 0f || visible.height <= 0f) && sr.width > 0f && sr.height > 0f) return;
			records.Add(new Record {
				kind = kind, rect = visible,
				text = content != null ? content.text : string.Empty,
				image = content != null && content.image != null ? content.image.name : null,
				style = style != null ? style.name : null,
				alpha = color.a
			});
		}

		// Device side: clicks the control of the last frame whose text (then image or style name) is the given one, by moving the
		// mouse to its centre and pressing and releasing the left button during the next frame. False when no such control was drawn.
		public static bool ClickText(string text) {
			Record found = null;
			Func<Record, bool>[] tiers = {
				r => r.kind == "Button" && r.text == text, r => r.text == text,
				r => r.kind == "Button" && (r.image == text || r.style == text), r => r.image == text || r.style == text };
			foreach (var tier in tiers) {
				for (int i = records.Count - 1; i >= 0 && found == null; i--) if (tier(records[i])) found = records[i];
				if (found != null) break;
			}
			if (found == null) return false;
			var c = found.rect.center;
			Input.SetMousePosition(new Vector3(c.x, Screen.height - c.y, 0f));
			Input.SetMouseButton(0, true);
			Input.SetMouseButton(0, false);
			return true;
		}

		// Frame hook: a Layout pass before each input event of this frame and before the closing Repaint.
		internal static void RunFrame(List<MonoBehaviour> behaviours) {
			var mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			var events = new List<Event>();
			Vector2 d = Input.FrameDelta;
			int heldButton = Input.GetMouseButton(0) ? 0 : Input.GetMouseButton(1) ? 1 : Input.GetMouseButton(2) ? 2 : -1;
			if (heldButton >= 0 && (d.x != 0f || d.y != 0f)) events.Add(new Event { type = EventType.MouseDrag, button = heldButton, delta = new Vector2(d.x, -d.y) });
			for (int b = 0; b < 3; b++) if (Input.MouseDownEdge(b)) events.Add(new Event { type = EventType.MouseDown, button = b });
			for (int b = 0; b < 3; b++) if (Input.MouseUpEdge(b)) events.Add(new Event { type = EventType.MouseUp, button = b });
			// Each key pressed this frame gives only a KeyDown event; Unity also sends KeyUp
			// events and KeyDown events that carry typed characters, none of which this stub
			// makes.
			foreach (var key in Input.KeysDownThisFrame) events.Add(new Event { type = EventType.KeyDown, keyCode = key });
			if (Input.Scroll != 0f) events.Add(new Event { type = EventType.ScrollWheel, delta = new Vector2(0f, -Input.Scroll * 30f) });
			events.Add(new Event { type = EventType.Repaint });
			foreach (var e in events) {
				e.screenMouse = mouse;
				e.control = Input.ControlHeld;
				Pass(behaviours, new Event { type = EventType.Layout, screenMouse = mouse, control = e.control });
				if (e.type == EventType.Repaint) records.Clear();
				Pass(behaviours, e);
			}
			Event.current = null;
		}

		static void Pass(List<MonoBehaviour> behaviours, Event e) {
			Event.current = e;
			if (e.type == EventType.Layout) windowRects.Clear();
			windowIndex = -1;
			var order = new List<MonoBehaviour>(behaviours);
			bool drawing = e.type == EventType.Repaint || e.type == EventType.Layout;
			if (!drawing) order.Reverse();
			// Higher depth is drawn (and laid out) first, further back; input goes to the front first.
			var sorted = new List<KeyValuePair<int, MonoBehaviour>>();
			for (int i = 0; i < order.Count; i++) sorted.Add(new KeyValuePair<int, MonoBehaviour>(i, order[i]));
			sorted.Sort((a, b) => {
				int da, db; depths.TryGetValue(a.Value, out da); depths.TryGetValue(b.Value, out db);
				int c = drawing ? db.CompareTo(da) : da.CompareTo(db);
				return c != 0 ? c : a.Key.CompareTo(b.Key);
			});
			foreach (var kv in sorted) {
				var b = kv.Value;
				if (b == null || !b.RunsInLoop) continue;
				BeginOnGUI(b, e);
				try { b.CallMessage("OnGUI"); }
				finally { EndOnGUI(b); }
			}
		}

		static void BeginOnGUI(MonoBehaviour b, Event e) {
			currentSkin = null;
			color = Color.white; contentColor = Color.white;
			changed = false;
			depth = 0;
			depths.TryGetValue(b, out depth);
			scale = new Vector2(1f, 1f); offset = Vector2.zero; origin = Vector2.zero;
			clip = new Rect(0f, 0f, Screen.width, Screen.height);
			groups.Clear();
			currentOwner = b;
			controlBase = (RuntimeHelpers.GetHashCode(b) & 0xFFFFF) << 10;
			controlCounter = 0;
			GUILayoutUtility.Begin(b, e.type == EventType.Layout);
		}
		static void EndOnGUI(MonoBehaviour b) {
			for (int i = 0; i < pendingWindows.Count; i++) {
				try { pendingWindows[i](); } catch (Exception ex) { Debug.LogException(ex); }
			}
			pendingWindows.Clear();
			GUILayoutUtility.End();
			depths[b] = depth;
			groups.Clear(); origin = Vector2.zero;
			currentOwner = null;
		}

		static GUIContent Content(string text) { return new GUIContent(text); }
		static GUIContent Content(Texture image) { return new GUIContent(image); }

		public static void Label(Rect position, string text) { Label(position, Content(text), skin.label); }
		public static void Label(Rect position, Texture image) { Label(position, Content(image), skin.label); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, Content(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, Content(image), style); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw("Label", position, content, style); }

		public static void Box(Rect position, string text) { Box(position, Content(text), skin.box); }
		public static void Box(Rect position, Texture image) { Box(position, Content(image), skin.box); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, Content(text), style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, Content(image), style); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Draw("Box", position, content, style); }

		public static bool Button(Rect position, string text) { return Button(position, Content(text), skin.button); }
		public static bool Button(Rect position, Texture image) { return Button(position, Content(image), skin.button); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, Content(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, Content(image), style); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) {
			int id = NextControlID();
			var e = Event.current;
			switch (e.type) {
				case EventType.MouseDown:
					if (Hit(ToScreen(position), e)) { hotControl = id; e.Use(); }
					break;
				case EventType.MouseUp:
					if (hotControl == id) {
						hotControl = 0; e.Use();
						if (Hit(ToScreen(position), e)) { changed = true; return true; }
					}
					break;
				case EventType.Repaint:
					Draw("Button", position, content, style);
					break;
			}
			return false;
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
			if (image == null || Event.current.type != EventType.Repaint) return;
			Rect r = position;
			if (scaleMode != ScaleMode.StretchToFill && image.width > 0 && image.height > 0 && position.height > 0f) {
				float texAspect = (float)image.width / image.height, rectAspect = position.width / position.height;
				bool fitWidth = scaleMode == ScaleMode.ScaleToFit ? texAspect > rectAspect : texAspect < rectAspect;
				if (fitWidth) { float h = position.width / texAspect; r = new Rect(position.x, position.y + (position.height - h) * 0.5f, position.width, h); }
				else { float w = position.height * texAspect; r = new Rect(position.x + (position.width - w) * 0.5f, position.y, w, position.height); }
				if (scaleMode == ScaleMode.ScaleAndCrop) r = Intersect(r, position);
			}
			Draw("Texture", r, new GUIContent(image), null);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb);
		}
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) {
			int id = NextControlID();
			float lo = Math.Min(leftValue, rightValue), hi = Math.Max(leftValue, rightValue);
			value = Math.Min(hi, Math.Max(lo, value));
			var e = Event.current;
			var sr = ToScreen(position);
			bool take = false;
			switch (e.type) {
				case EventType.MouseDown: if (Hit(sr, e)) { hotControl = id; take = true; } break;
				case EventType.MouseDrag: take = hotControl == id; break;
				case EventType.MouseUp: if (hotControl == id) { hotControl = 0; e.Use(); } break;
				case EventType.Repaint:
					Draw("Slider", position, new GUIContent(value.ToString(System.Globalization.CultureInfo.InvariantCulture)), slider);
					break;
			}
			if (take) {
				float thumbWidth = (thumb != null ? thumb.fixedWidth : 0f) * scale.x;
				float span = sr.width - thumbWidth;
				float t = span > 0f ? (e.screenMouse.x - sr.x - thumbWidth * 0.5f) / span : 0f;
				t = Math.Min(1f, Math.Max(0f, t));
				float v = leftValue + (rightValue - leftValue) * t;
				if (v != value) changed = true;
				value = v;
				e.Use();
			}
			return value;
		}

		public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent_none, GUIStyle.none); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, Content(text), style); }
		static readonly GUIContent GUIContent_none = new GUIContent();
		static void BeginGroup(Rect position, GUIContent content, GUIStyle style) {
			if (style != GUIStyle.none || content.text.Length > 0 || content.image != null) Draw("Group", position, content, style);
			PushGroup(LocalToAbsolute(position.position), ToScreen(position));
		}
		public static void EndGroup() { PopGroup(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) {
			var e = Event.current;
			var sr = ToScreen(position);
			float maxX = Math.Max(0f, viewRect.width - position.width), maxY = Math.Max(0f, viewRect.height - position.height);
			// The wheel is handled here, before the view's contents run; Unity handles it in
			// EndScrollView, so controls inside the view get the event first. No scrollbars are
			// drawn, and both scrollbar styles are ignored, unlike Unity, which draws scrollbars
			// when the content is larger than the view.
			if (e.type == EventType.ScrollWheel && Hit(sr, e)) {
				scrollPosition = new Vector2(scrollPosition.x + e.delta.x * 20f, scrollPosition.y + e.delta.y * 20f);
				e.Use();
			}
			scrollPosition = new Vector2(Math.Min(maxX, Math.Max(0f, scrollPosition.x)), Math.Min(maxY, Math.Max(0f, scrollPosition.y)));
			PushGroup(LocalToAbsolute(position.position) - scrollPosition - viewRect.position, sr);
			return scrollPosition;
		}
		public static void EndScrollView() { PopGroup(); }

		// The engine runs a window function of the Layout and Repaint passes after the OnGUI code that placed the window (here at the
		// end of that OnGUI), in the GUI state of the GUI.Window call: what the OnGUI does after GUI.Window comes first, and a size
		// that the window function sets stays. Input reaches a window at once, as the engine gives it to the windows first.
		static readonly List<Action> pendingWindows = new List<Action>();
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) {
			var e = Event.current;
			if (e.type == EventType.Layout || e.type == EventType.Repaint) {
				var skinThen = currentSkin; Color colorThen = color, contentThen = contentColor;
				Vector2 scaleThen = scale, offsetThen = offset, originThen = origin; Rect clipThen = clip;
				pendingWindows.Add(() => {
					currentSkin = skinThen; color = colorThen; contentColor = contentThen;
					scale = scaleThen; offset = offsetThen; origin = originThen; clip = clipThen;
					DoWindow(id, clientRect, func, text, style);
				});
				return clientRect;
			}
			return DoWindow(id, clientRect, func, text, style);
		}
		static Rect DoWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) {
			var e = Event.current;
			var content = Content(text);
			Draw("Window", clientRect, content, style);
			object key = Tuple.Create(currentOwner, id);
			var screenRect = ToScreen(clientRect);
			if (e.type == EventType.Layout) windowRects.Add(new KeyValuePair<object, Rect>(key, Intersect(screenRect, clip)));
			int savedIndex = windowIndex;
			windowIndex = windowRects.FindIndex(w => Equals(w.Key, key));
			if (windowIndex < 0) windowIndex = windowRects.Count;
			var savedRect = currentWindowRect; var savedKey = currentWindowKey;
			currentWindowRect = clientRect; currentWindowKey = key;
			PushGroup(LocalToAbsolute(clientRect.position), screenRect);
			GUILayoutUtility.BeginWindow(key, clientRect, style);
			try { func(id); }
			finally {
				GUILayoutUtility.EndWindow();
				PopGroup();
			}
			// A click on the window is only consumed here; in Unity it also brings the window to
			// the front, while here the windows keep the order of the GUI.Window calls.
			if (e.type == EventType.MouseDown && Hit(screenRect, e)) e.Use();
			windowIndex = savedIndex;
			var result = currentWindowRect;
			currentWindowRect = savedRect; currentWindowKey = savedKey;
			return result;
		}

		public static void DragWindow(Rect position) {
			var e = Event.current;
			if (currentWindowKey == null) return;
			switch (e.type) {
				case EventType.MouseDown:
					if (Hit(ToScreen(position), e)) { dragWindowKey = currentWindowKey; e.Use(); }
					break;
				case EventType.MouseDrag:
					if (Equals(dragWindowKey, currentWindowKey)) {
						currentWindowRect.x += e.delta.x / scale.x;
						currentWindowRect.y += e.delta.y / scale.y;
						e.Use();
					}
					break;
				case EventType.MouseUp:
					if (Equals(dragWindowKey, currentWindowKey)) { dragWindowKey = null; e.Use(); }
					break;
			}
		}
	}

	public class GUIUtility {
		// The system clipboard: what is copied goes to the log.
		static string copyBuffer;
		public static string systemCopyBuffer { get { return copyBuffer; } set { copyBuffer = value; Debug.Log("GUIUtility.systemCopyBuffer: " + value); } }
		public static int keyboardControl;

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) {
			Vector2 p = GUI.LocalToAbsolute(pivotPoint);
			Vector2 s0 = GUI.scale, o0 = GUI.offset;
			GUI.scale = new Vector2(s0.x * scale.x, s0.y * scale.y);
			GUI.offset = new Vector2((o0.x - p.x) * scale.x + p.x, (o0.y - p.y) * scale.y + p.y);
		}
	}
}
