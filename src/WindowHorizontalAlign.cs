/// <summary>
/// Window horizontal placement: left, center or right, with Left as zero.
/// </summary>
public enum WindowHorizontalAlign {
	Left,
	Center,
	Right,
}
