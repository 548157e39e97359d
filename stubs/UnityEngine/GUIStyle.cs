// Stand-in for UnityEngine.GUIStyle, GUIStyleState, GUISkin, GUIContent, GUILayoutOption and the text enums (engine): styles with a simple text-size rule.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine {
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum TextClipping { Overflow = 0, Clip = 1 }
	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public class GUIContent {
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? string.Empty; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? string.Empty; this.image = image; }
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor = new Color(0f, 0f, 0f, 1f);
		internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
	}

	public class GUIStyle {
		internal const int DefaultFontSize = 14;
		static GUIStyle noneStyle;
		public static GUIStyle none { get { return noneStyle ?? (noneStyle = new GUIStyle()); } }

		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap, richText = true;
		public TextClipping clipping;
		public float fixedWidth, fixedHeight;
		public bool stretchWidth = true, stretchHeight;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other) {
			name = other.name;
			normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
			border = CopyOffset(other.border); margin = CopyOffset(other.margin); padding = CopyOffset(other.padding); overflow = CopyOffset(other.overflow);
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
			wordWrap = other.wordWrap; richText = other.richText; clipping = other.clipping;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
		}
		static RectOffset CopyOffset(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }

		// A style named in the current skin (a blank style when the skin has none of that name).
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		// The text-size rule: a character is fontSize*0.6 wide, a line fontSize*1.2 high.
		internal float CharWidth { get { return (fontSize > 0 ? fontSize : DefaultFontSize) * 0.6f; } }
		internal float LineHeight { get { return (fontSize > 0 ? fontSize : DefaultFontSize) * 1.2f; } }

		static readonly Regex tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);
		internal string PlainText(GUIContent content) {
			string t = content != null ? content.text ?? string.Empty : string.Empty;
			return richText ? tags.Replace(t, string.Empty) : t;
		}

		Vector2 TextSize(string text) {
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (var l in lines) longest = Math.Max(longest, l.Length);
			return new Vector2(longest * CharWidth, lines.Length * LineHeight);
		}

		internal int WrappedLineCount(string text, float width) {
			int perLine = Math.Max(1, (int)Math.Floor(width / CharWidth));
			int count = 0;
			foreach (var paragraph in text.Split('\n')) {
				int lineLen = 0; count++;
				foreach (var word in paragraph.Split(' ')) {
					int w = word.Length;
					int need = lineLen == 0 ? w : lineLen + 1 + w;
					if (need <= perLine) { lineLen = need; continue; }
					if (lineLen > 0) { count++; lineLen = 0; }
					while (w > perLine) { w -= perLine; count++; }
					lineLen = w;
				}
			}
			return count;
		}

		internal float LongestWordWidth(GUIContent content) {
			int longest = 0;
			foreach (var word in PlainText(content).Split(' ', '\n')) longest = Math.Max(longest, word.Length);
			return longest * CharWidth;
		}

		/// <summary>
		/// Sizes here come only from the fixed per-character rule above, plus padding and image
		/// size. Unity measures the glyphs of the style's font instead, so widths and heights
		/// measured here can differ from the engine's.
		/// </summary>
		public Vector2 CalcSize(GUIContent content) {
			string text = PlainText(content);
			Texture image = content != null ? content.image : null;
			Vector2 size;
			if (image != null && text.Length == 0) size = new Vector2(image.width, image.height);
			else {
				size = TextSize(text);
				if (image != null) size = new Vector2(size.x + image.width, Math.Max(size.y, image.height));
			}
			size = new Vector2(size.x + padding.left + padding.right, size.y + padding.top + padding.bottom);
			if (fixedWidth > 0f) size.x = fixedWidth;
			if (fixedHeight > 0f) size.y = fixedHeight;
			return size;
		}

		/// <summary>
		/// Wrapping here splits on spaces and newlines and counts lines on the same character grid.
		/// Unity wraps using the font's metrics, so wrapped heights can differ.
		/// </summary>
		public float CalcHeight(GUIContent content, float width) {
			if (!wordWrap) return CalcSize(content).y;
			string text = PlainText(content);
			Texture image = content != null ? content.image : null;
			float textWidth = width - padding.left - padding.right - (image != null && text.Length > 0 ? image.width : 0);
			float h = WrappedLineCount(text, textWidth) * LineHeight;
			if (image != null) h = text.Length == 0 ? image.height : Math.Max(h, image.height);
			return h + padding.top + padding.bottom;
		}
	}

	public sealed class GUILayoutOption {
		internal enum Kind { Width, Height, MinWidth, MaxWidth, MinHeight, MaxHeight, ExpandWidth, ExpandHeight }
		internal readonly Kind kind;
		internal readonly float value;
		internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }
	}

	public sealed class GUISkin : ScriptableObject {
		public Font font;
		public GUIStyle box, button, toggle, label, textField, textArea, window;
		public GUIStyle horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb;
		public GUIStyle horizontalScrollbar, horizontalScrollbarThumb, horizontalScrollbarLeftButton, horizontalScrollbarRightButton;
		public GUIStyle verticalScrollbar, verticalScrollbarThumb, verticalScrollbarUpButton, verticalScrollbarDownButton;
		public GUIStyle scrollView;
		public GUIStyle[] customStyles = new GUIStyle[0];
		readonly Dictionary<string, GUIStyle> missing = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUISkin() {
			box = Style("box", 4, 4, 4, 4, TextAnchor.UpperCenter);
			button = Style("button", 6, 6, 3, 3, TextAnchor.MiddleCenter);
			toggle = Style("toggle", 15, 0, 3, 0, TextAnchor.UpperLeft);
			label = Style("label", 3, 3, 3, 3, TextAnchor.UpperLeft); label.wordWrap = true;
			textField = Style("textfield", 3, 3, 3, 3, TextAnchor.UpperLeft);
			textArea = Style("textarea", 3, 3, 3, 3, TextAnchor.UpperLeft); textArea.wordWrap = true;
			window = Style("window", 8, 8, 20, 8, TextAnchor.UpperCenter);
			horizontalSlider = Style("horizontalslider", 0, 0, 0, 0, TextAnchor.UpperLeft); horizontalSlider.fixedHeight = 12f;
			horizontalSliderThumb = Style("horizontalsliderthumb", 0, 0, 0, 0, TextAnchor.UpperLeft); horizontalSliderThumb.fixedWidth = 10f; horizontalSliderThumb.fixedHeight = 12f;
			verticalSlider = Style("verticalslider", 0, 0, 0, 0, TextAnchor.UpperLeft); verticalSlider.fixedWidth = 12f; verticalSlider.stretchWidth = false; verticalSlider.stretchHeight = true;
			verticalSliderThumb = Style("verticalsliderthumb", 0, 0, 0, 0, TextAnchor.UpperLeft); verticalSliderThumb.fixedWidth = 12f; verticalSliderThumb.fixedHeight = 10f;
			horizontalScrollbar = Style("horizontalscrollbar", 0, 0, 0, 0, TextAnchor.UpperLeft); horizontalScrollbar.fixedHeight = 15f;
			horizontalScrollbarThumb = Style("horizontalscrollbarthumb", 0, 0, 0, 0, TextAnchor.UpperLeft); horizontalScrollbarThumb.fixedHeight = 13f;
			horizontalScrollbarLeftButton = Style("horizontalscrollbarleftbutton", 0, 0, 0, 0, TextAnchor.UpperLeft);
			horizontalScrollbarRightButton = Style("horizontalscrollbarrightbutton", 0, 0, 0, 0, TextAnchor.UpperLeft);
			verticalScrollbar = Style("verticalscrollbar", 0, 0, 0, 0, TextAnchor.UpperLeft); verticalScrollbar.fixedWidth = 15f;
			verticalScrollbarThumb = Style("verticalscrollbarthumb", 0, 0, 0, 0, TextAnchor.UpperLeft); verticalScrollbarThumb.fixedWidth = 15f;
			verticalScrollbarUpButton = Style("verticalscrollbarupbutton", 0, 0, 0, 0, TextAnchor.UpperLeft);
			verticalScrollbarDownButton = Style("verticalscrollbardownbutton", 0, 0, 0, 0, TextAnchor.UpperLeft);
			scrollView = Style("scrollview", 0, 0, 0, 0, TextAnchor.UpperLeft);
		}
		static GUIStyle Style(string name, int l, int r, int t, int b, TextAnchor alignment) {
			var s = new GUIStyle { name = name, alignment = alignment };
			s.padding = new RectOffset(l, r, t, b);
			s.margin = new RectOffset(4, 4, 4, 4);
			s.normal.textColor = new Color(1f, 1f, 1f, 1f);
			return s;
		}

		IEnumerable<GUIStyle> BuiltIn() {
			return new[] { box, button, toggle, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb,
				horizontalScrollbar, horizontalScrollbarThumb, horizontalScrollbarLeftButton, horizontalScrollbarRightButton,
				verticalScrollbar, verticalScrollbarThumb, verticalScrollbarUpButton, verticalScrollbarDownButton, scrollView };
		}

		public GUIStyle FindStyle(string styleName) {
			foreach (var s in BuiltIn()) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			if (customStyles != null) foreach (var s in customStyles) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}

		// A missing style is a blank style of that name, the same one on every call.
		public GUIStyle GetStyle(string styleName) {
			// A missing name gives the blank style here with nothing logged. Unity logs a warning
			// and returns its error style instead.
			var found = FindStyle(styleName);
			if (found != null) return found;
			GUIStyle blank;
			if (!missing.TryGetValue(styleName ?? string.Empty, out blank)) missing[styleName ?? string.Empty] = blank = new GUIStyle { name = styleName ?? string.Empty };
			return blank;
		}
	}
}
