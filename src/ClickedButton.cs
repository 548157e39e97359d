/// <summary>
/// Mouse button of a click, carried by kEvents.DoClickedAnywhere: left, right, middle.
/// </summary>
public enum ClickedButton {
	Left,
	Right,
	Middle
}
