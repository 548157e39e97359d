/// <summary>
/// A whole paragraph, or a part of one that was split at its line breaks.
/// </summary>
public enum HTMLTextType {
	Paragraph,
	ParagraphBegin,
	ParagraphMiddle,
	ParagraphEnd
}
