using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Parses the HTML of an info text into blocks, in document order: h1..h6 give an HTMLHeading, p an
/// HTMLText (class "lex-kep": an HTMLImageCaption), img an HTMLImage, and text outside them a
/// paragraph of its own; div, lists, tables and hr also end a block. Inside a block b/strong and
/// i/em are kept as the rich-text tags b and i, other tags are dropped with their text kept,
/// entities are decoded and white space collapses. A br is a line break; for right-to-left text it
/// splits a paragraph into ParagraphBegin/Middle/End parts instead, since the right-to-left
/// conversion wraps each block on its own. Empty blocks are dropped.
/// </summary>
public class kHTML {
	private static readonly Regex TAG = new Regex("<!--.*?-->|<(/?)([A-Za-z][A-Za-z0-9]*)((?:[^>\"']|\"[^\"]*\"|'[^']*')*)>", RegexOptions.Singleline);
	private static readonly Regex ATTRIBUTE = new Regex("([A-Za-z_:][-A-Za-z0-9_:.]*)\\s*(?:=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s\"'>]+)))?");

	private const int NONE = 0, PARAGRAPH = 1, CAPTION = 2, HEADING = 3;

	public static HTMLBlock[] Parse(string html, bool rtl) {
		List<HTMLBlock> blocks = new List<HTMLBlock>();
		List<string> parts = new List<string>();
		StringBuilder text = new StringBuilder();
		int kind = NONE;
		int level = 1;
		bool pendingSpace = false;
		bool atLineStart = true;

		void AppendText(string raw) {
			foreach (char c in WebUtility.HtmlDecode(raw)) {
				if (c == ' ' || c == '\t' || c == '\n' || c == '\r' || c == '\f') {
					if (!atLineStart) pendingSpace = true;
				} else {
					if (pendingSpace) text.Append(' ');
					text.Append(c);
					pendingSpace = false;
					atLineStart = false;
				}
			}
		}

		// A space before an opening tag goes in front of it; one before a closing tag waits behind it.
		void AppendInline(string tag, bool closing) {
			if (!closing && pendingSpace) {
				text.Append(' ');
				pendingSpace = false;
			}
			text.Append(tag);
		}

		void Break() {
			if (kind == HEADING || !rtl) text.Append('\n');
			else {
				parts.Add(text.ToString());
				text.Clear();
			}
			pendingSpace = false;
			atLineStart = true;
		}

		void Flush() {
			parts.Add(text.ToString());
			text.Clear();
			pendingSpace = false;
			atLineStart = true;

			List<string> texts = new List<string>();
			foreach (string part in parts) {
				string trimmed = part.Trim(' ', '\n');
				if (trimmed.Length > 0) texts.Add(trimmed);
			}
			parts.Clear();

			for (int i = 0; i < texts.Count; i++) {
				if (kind == HEADING) {
					blocks.Add(new HTMLHeading { text = texts[i], level = level });
					continue;
				}
				HTMLText block = kind == CAPTION ? new HTMLImageCaption() : new HTMLText();
				block.text = texts[i];
				if (texts.Count == 1) block.type = HTMLTextType.Paragraph;
				else if (i == 0) block.type = HTMLTextType.ParagraphBegin;
				else if (i == texts.Count - 1) block.type = HTMLTextType.ParagraphEnd;
				else block.type = HTMLTextType.ParagraphMiddle;
				blocks.Add(block);
			}
		}

		if (html == null) html = string.Empty;

		int position = 0;
		foreach (Match match in TAG.Matches(html)) {
			AppendText(html.Substring(position, match.Index - position));
			position = match.Index + match.Length;

			if (!match.Groups[2].Success) continue; // a comment

			bool closing = match.Groups[1].Value == "/";
			string name = match.Groups[2].Value.ToLowerInvariant();
			Dictionary<string, string> attributes = ParseAttributes(match.Groups[3].Value);

			switch (name) {
				case "p":
					Flush();
					if (closing) kind = NONE;
					else kind = HasClass(attributes, "lex-kep") ? CAPTION : PARAGRAPH;
					break;
				case "h1": case "h2": case "h3": case "h4": case "h5": case "h6":
					Flush();
					kind = closing ? NONE : HEADING;
					level = name[1] - '0';
					break;
				case "img":
					if (closing) break;
					// Text after the image goes on in a block of the same kind.
					Flush();
					HTMLImage image = new HTMLImage();
					if (attributes.ContainsKey("src")) image.src = attributes["src"];
					if (attributes.ContainsKey("width")) image.width = ParseSize(attributes["width"]);
					if (attributes.ContainsKey("height")) image.height = ParseSize(attributes["height"]);
					blocks.Add(image);
					break;
				case "br":
					Break();
					break;
				case "b": case "strong":
					AppendInline(closing ? "</b>" : "<b>", closing);
					break;
				case "i": case "em":
					AppendInline(closing ? "</i>" : "<i>", closing);
					break;
				case "div": case "ul": case "ol": case "li": case "table": case "tr": case "td": case "th": case "blockquote": case "hr":
					Flush();
					kind = NONE;
					break;
			}
		}
		AppendText(html.Substring(position));
		Flush();

		return blocks.ToArray();
	}

	private static Dictionary<string, string> ParseAttributes(string source) {
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		foreach (Match match in ATTRIBUTE.Matches(source)) {
			string value = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Success ? match.Groups[3].Value : match.Groups[4].Value;
			attributes[match.Groups[1].Value.ToLowerInvariant()] = WebUtility.HtmlDecode(value);
		}
		return attributes;
	}

	private static bool HasClass(Dictionary<string, string> attributes, string className) {
		if (!attributes.ContainsKey("class")) return false;
		foreach (string name in attributes["class"].Split(' ', '\t', '\n', '\r')) {
			if (name.ToLowerInvariant() == className) return true;
		}
		return false;
	}

	/// <summary>
	/// The leading digits of a size such as "200" or "200px"; 0 when there are none.
	/// </summary>
	private static int ParseSize(string value) {
		int size = 0;
		foreach (char c in value.Trim()) {
			if (c < '0' || c > '9') break;
			size = size * 10 + (c - '0');
		}
		return size;
	}
}
