/// <summary>
/// Horizontal alignment: none, left, center or right.
/// </summary>
public enum HorizontalAlign {
	None,
	Left,
	Center,
	Right,
}
