/// <summary>
/// Six alignments: upper, middle, lower, then left, center, right.
/// </summary>
public enum GUIElementAlignment {
	Upper,
	Middle,
	Lower,
	Left,
	Center,
	Right
}
