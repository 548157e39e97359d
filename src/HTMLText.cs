/// <summary>
/// A paragraph, or a part of one (see type); bold and italic stay in text as rich-text tags.
/// </summary>
[System.Serializable]
public class HTMLText : HTMLBlock {
	public string text = string.Empty;
	public HTMLTextType type = HTMLTextType.Paragraph;
}
