// Stand-in for UnityEngine.UI.Text (engine uGUI): label data with a simple preferred-size rule (char width 0.55 and line height 1.15 of the font size).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.UI {
	public class Text : MaskableGraphic, ILayoutElement {
		internal const float CharWidth = 0.55f, LineHeight = 1.15f;
		static readonly Regex RichTag = new Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?\s*/?>", RegexOptions.IgnoreCase);

		[SerializeField] protected string m_Text = string.Empty;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle = FontStyle.Normal;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public float lineSpacing = 1f;
		public bool supportRichText = true;
		public bool resizeTextForBestFit;
		public int resizeTextMinSize = 10;
		public int resizeTextMaxSize = 40;
		public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
		public VerticalWrapMode verticalOverflow = VerticalWrapMode.Truncate;

		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual float minWidth { get { return 0f; } }
		public virtual float minHeight { get { return 0f; } }
		public virtual float flexibleWidth { get { return -1f; } }
		public virtual float flexibleHeight { get { return -1f; } }
		public virtual int layoutPriority { get { return 0; } }

		// The widest line, unwrapped.
		public virtual float preferredWidth {
			get {
				float w = 0f;
				foreach (string line in PlainLines()) w = Mathf.Max(w, line.Length * fontSize * CharWidth);
				return w;
			}
		}

		// The lines, wrapped at the rect's width when wrapping is on.
		public virtual float preferredHeight {
			get {
				float width = (horizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null) ? rectTransform.rect.width : float.PositiveInfinity;
				return LineCount(width) * fontSize * LineHeight * lineSpacing;
			}
		}

		// The text as shown: rich-text tags taken out.
		internal string PlainText() { string t = m_Text ?? string.Empty; return supportRichText ? RichTag.Replace(t, string.Empty) : t; }

		string[] PlainLines() { string t = PlainText(); return t.Length == 0 ? new string[0] : t.Replace("\r\n", "\n").Split('\n'); }

		// Lines after word wrapping at a width; a word longer than the width breaks by characters.
		internal int LineCount(float width) {
			string[] lines = PlainLines();
			if (float.IsInfinity(width) || width <= 0f) return lines.Length;
			int perLine = Mathf.Max(1, (int)(width / (fontSize * CharWidth)));
			int count = 0;
			foreach (string line in lines) count += WrapCount(line, perLine);
			return count;
		}

		static int WrapCount(string line, int perLine) {
			int count = 1, used = 0;
			foreach (string word in line.Split(' ')) {
				int len = word.Length;
				int need = used == 0 ? len : used + 1 + len;
				if (need <= perLine) { used = need; continue; }
				if (used > 0) { count++; used = 0; }
				while (len > perLine) { count++; len -= perLine; }
				used = len;
			}
			return count;
		}
	}
}
