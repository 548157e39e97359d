/// <summary>
/// Horizontal edge to stick to: none, left or right.
/// </summary>
public enum HorizontalStick {
	None,
	Left,
	Right,
}
