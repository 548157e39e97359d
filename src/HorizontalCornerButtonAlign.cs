/// <summary>
/// Corner button horizontal alignment: left, center or right, without a None.
/// </summary>
public enum HorizontalCornerButtonAlign {
	Left,
	Center,
	Right,
}
