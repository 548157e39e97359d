// Stand-in for UnityEngine.Font, TextGenerator, TextGenerationSettings, the wrap modes and TextMesh (engine): text measured by a simple size rule.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine {
	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

	public sealed class Font : Object {
		public Material material;
		public int fontSize { get; internal set; }
		public Font() { }
	}

	public struct TextGenerationSettings {
		public Font font;
		public Color color;
		public int fontSize;
		public float lineSpacing;
		public bool richText;
		public FontStyle fontStyle;
		public TextAnchor textAnchor;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
		public Vector2 generationExtents;
		public Vector2 pivot;
		public bool generateOutOfBounds;
	}

	// The uGUI text rule: a character fontSize*0.55 wide, a line fontSize*1.15*lineSpacing high.
	public sealed class TextGenerator {
		static readonly Regex tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);
		Vector2 extents;

		/// <summary>
		/// Only the size is worked out: Unity's Populate also builds the text's vertices,
		/// characters and lines, none of which this stub keeps or exposes.
		/// </summary>
		public bool Populate(string str, TextGenerationSettings settings) {
			string text = str ?? string.Empty;
			if (settings.richText) text = tags.Replace(text, string.Empty);
			int size = settings.fontSize > 0 ? settings.fontSize : settings.font != null && settings.font.fontSize > 0 ? settings.font.fontSize : GUIStyle.DefaultFontSize;
			float charWidth = size * 0.55f, lineHeight = size * 1.15f * (settings.lineSpacing != 0f ? settings.lineSpacing : 1f);
			bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap;
			int perLine = wrap ? Math.Max(1, (int)Math.Floor(settings.generationExtents.x / charWidth)) : int.MaxValue;
			int count = 0, longest = 0;
			foreach (var paragraph in text.Split('\n')) {
				int len = 0; count++;
				foreach (var word in paragraph.Split(' ')) {
					int w = word.Length;
					int need = len == 0 ? w : len + 1 + w;
					if (need <= perLine) { len = need; continue; }
					if (len > 0) { longest = Math.Max(longest, len); count++; len = 0; }
					while (w > perLine) { longest = Math.Max(longest, perLine); w -= perLine; count++; }
					len = w;
				}
				longest = Math.Max(longest, len);
			}
			if (settings.verticalOverflow == VerticalWrapMode.Truncate && lineHeight > 0f)
				count = Math.Min(count, Math.Max(0, (int)Math.Floor(settings.generationExtents.y / lineHeight)));
			extents = new Vector2(longest * charWidth, count * lineHeight);
			return true;
		}

		public float GetPreferredWidth(string str, TextGenerationSettings settings) {
			settings.horizontalOverflow = HorizontalWrapMode.Overflow;
			settings.verticalOverflow = VerticalWrapMode.Overflow;
			Populate(str, settings);
			return extents.x;
		}
		public float GetPreferredHeight(string str, TextGenerationSettings settings) {
			settings.verticalOverflow = VerticalWrapMode.Overflow;
			Populate(str, settings);
			return extents.y;
		}
	}

	public sealed class TextMesh : Component {
		public string text = string.Empty;
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
		public TextAlignment alignment { get; set; } = TextAlignment.Left;
	}
}
