using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Text conversions. TextToRTL turns right-to-left text from reading order into the left-to-right
/// order in which the engine draws it: wrapped to a width first, then each line reversed, with runs
/// of left-to-right letters and numbers kept in their order; HTMLTagsFixer then repairs the tags and
/// brackets that the reversal turned around.
/// </summary>
public class kConverter : kAsset {
	/// <summary>The tags that the reversal keeps paired.</summary>
	public static string[] rtlTags = new string[] { "<strong>", "<p>", "<sup>", "<b>", "<i>" };

	/// <summary>Bracket pairs, opening then closing, that the reversal swaps back.</summary>
	public static string rtlParenthesis = "()[]{}";

	/// <summary>Converted texts by requester key, text, width and style.</summary>
	private static Dictionary<(object, string), string> cache = new Dictionary<(object, string), string>();

	public static string TextToRTL(string text) {
		return Convert(text, 0f, null, true, true, null);
	}

	/// <summary>The key (the requester, or a string naming it) lets a repeated request reuse the result.</summary>
	public static string TextToRTL(string text, object key) {
		return Convert(text, 0f, null, true, true, key);
	}

	/// <summary>Wrapped at width as the style draws it.</summary>
	public static string TextToRTL(string text, float width, GUIStyle style) {
		return Convert(text, width, style, true, true, null);
	}

	public static string TextToRTL(string text, float width, GUIStyle style, object key) {
		return Convert(text, width, style, true, true, key);
	}

	public static string TextToRTL(string text, float width, GUIStyle style, bool fixTags, bool fixParenthesis, bool useCache, MonoBehaviour owner) {
		return Convert(text, width, style, fixTags, fixParenthesis, useCache ? owner : null);
	}

	/// <summary>Converts the label's raw text into its shown text, which marks it done.</summary>
	public virtual void TextToRTL(GUITextData label) {
		label.SetText(TextToRTL(label.GetRawText()));
		label.SetRTLDone();
	}

	public virtual void TextToRTL(GUITextData label, float maxWidth, GUIStyle style) {
		label.SetText(TextToRTL(label.GetRawText(), maxWidth, style));
		label.SetRTLDone();
	}

	private static string Convert(string text, float width, GUIStyle style, bool fixTags, bool fixParenthesis, object key) {
		if (string.IsNullOrEmpty(text)) return string.Empty;
		(object, string) cacheKey = (key, width + "\n" + (style != null ? style.name + style.fontSize : string.Empty) + "\n" + fixTags + fixParenthesis + "\n" + text);
		if (key != null) {
			string cached;
			if (cache.TryGetValue(cacheKey, out cached)) return cached;
		}
		string wrapped = (width > 0f && style != null) ? WordWrap(text, width, style) : text;
		string[] lines = wrapped.Split('\n');
		for (int i = 0; i < lines.Length; i++) lines[i] = ReverseLine(lines[i]);
		string result = string.Join("\n", lines);
		if (fixTags) result = HTMLTagsFixer.FixTags(result, rtlTags);
		if (fixParenthesis) result = HTMLTagsFixer.FixParenthesis(result, rtlParenthesis);
		if (key != null) cache[cacheKey] = result;
		return result;
	}

	/// <summary>
	/// One line in drawing order: the pieces in reverse, where a tag, or a run of left-to-right
	/// letters and digits (with the spaces and number signs inside it), is one piece.
	/// </summary>
	private static string ReverseLine(string line) {
		List<string> pieces = new List<string>();
		int i = 0;
		while (i < line.Length) {
			int end = i + 1;
			if (line[i] == '<' && line.IndexOf('>', i) > i) {
				end = line.IndexOf('>', i) + 1;
			} else if (IsLeftToRight(line[i])) {
				int last = i;
				while (end < line.Length) {
					if (IsLeftToRight(line[end])) last = end;
					else if (" .,:-/%+'".IndexOf(line[end]) < 0) break;
					end++;
				}
				end = last + 1;
			}
			pieces.Add(line.Substring(i, end - i));
			i = end;
		}
		pieces.Reverse();
		return string.Concat(pieces.ToArray());
	}

	private static bool IsLeftToRight(char c) {
		return char.IsLetterOrDigit(c) && !(c >= '\u0590' && c <= '\u08FF') && !(c >= '\uFB1D' && c <= '\uFEFC');
	}

	/// <summary>
	/// Breaks the text into lines no wider than width as the style draws it: at spaces, inside a
	/// word only when the word alone is wider, and between any characters for Japanese, Chinese and
	/// Korean (of the secondary language's id when secondaryLanguage is set).
	/// </summary>
	public static string WordWrap(string text, float width, GUIStyle style, bool secondaryLanguage = false) {
		if (string.IsNullOrEmpty(text) || width <= 0f || style == null) return text;
		GUIStyle measure = new GUIStyle(style);
		measure.fixedWidth = 0f;
		measure.wordWrap = false;
		bool anyCharacter = IsCJKLanguage(secondaryLanguage);
		List<string> lines = new List<string>();
		foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n')) {
			string line = string.Empty;
			foreach (string piece in SplitBreakable(paragraph, anyCharacter)) {
				if (line.Length > 0 && Width(measure, (line + piece).TrimEnd()) > width) {
					lines.Add(line.TrimEnd());
					line = string.Empty;
				}
				line += piece;
				// A piece wider than the line alone is cut between characters.
				while (line.TrimEnd().Length > 1 && Width(measure, line.TrimEnd()) > width) {
					int cut = line.Length - 1;
					while (cut > 1 && Width(measure, line.Substring(0, cut)) > width) cut--;
					lines.Add(line.Substring(0, cut));
					line = line.Substring(cut);
				}
			}
			lines.Add(line.TrimEnd());
		}
		return string.Join("\n", lines.ToArray());
	}

	private static bool IsCJKLanguage(bool secondaryLanguage) {
		var language = secondaryLanguage ? kData.secondaryLanguage : kData.language;
		if (language == null) return false;
		return language.id == kConstants.LANGUAGE_JA || language.id == kConstants.LANGUAGE_ZH || language.id == kConstants.LANGUAGE_KO;
	}

	/// <summary>Each word with the spaces after it, or each character.</summary>
	private static List<string> SplitBreakable(string text, bool anyCharacter) {
		List<string> pieces = new List<string>();
		int start = 0;
		for (int i = 0; i < text.Length; i++) {
			bool breakAfter = anyCharacter || (text[i] == ' ' && (i + 1 == text.Length || text[i + 1] != ' '));
			if (breakAfter || i + 1 == text.Length) {
				pieces.Add(text.Substring(start, i + 1 - start));
				start = i + 1;
			}
		}
		return pieces;
	}

	private static float Width(GUIStyle style, string text) {
		return style.CalcSize(new GUIContent(text)).x;
	}

	/// <summary>"true", "yes", "on" or a non-zero number, in any case, is true.</summary>
	public static bool StringToBoolean(string s) {
		if (s == null) return false;
		s = s.Trim().ToLowerInvariant();
		float number;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number != 0f;
		return s == "true" || s == "yes" || s == "on";
	}

	/// <summary>"#RRGGBB" or "RRGGBBAA", "#" optional; throws on text that is not such a colour.</summary>
	public static Color HexToColor(string hex) {
		hex = hex.Trim().TrimStart('#');
		if (hex.Length != 6 && hex.Length != 8) throw new FormatException("Not a hex colour: " + hex);
		byte r = System.Convert.ToByte(hex.Substring(0, 2), 16);
		byte g = System.Convert.ToByte(hex.Substring(2, 2), 16);
		byte b = System.Convert.ToByte(hex.Substring(4, 2), 16);
		byte a = hex.Length == 8 ? System.Convert.ToByte(hex.Substring(6, 2), 16) : (byte)255;
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>The text without its HTML tags.</summary>
	public static string RemoveTags(string text) {
		if (text == null) return string.Empty;
		return Regex.Replace(text, "<[^>]*>", string.Empty);
	}

	/// <summary>The text's UTF-8 bytes in Base64.</summary>
	public static string EncodeBase64(string text) {
		return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}
}
