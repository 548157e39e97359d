/// <summary>
/// Corner button vertical alignment: top, center or bottom, without a None.
/// </summary>
public enum VerticalCornerButtonAlign {
	Top,
	Center,
	Bottom,
}
