/// <summary>
/// Vertical alignment: none, top, center or bottom.
/// </summary>
public enum VerticalAlign {
	None,
	Top,
	Center,
	Bottom,
}
