/// <summary>
/// Window layout data kinds: content, image, label, or row.
/// </summary>
public enum WindowLayoutDataType {
	Content,
	Image,
	Label,
	Row,
}
