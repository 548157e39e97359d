/// <summary>
/// Vertical edge to stick to: none, top or bottom.
/// </summary>
public enum VerticalStick {
	None,
	Top,
	Bottom,
}
