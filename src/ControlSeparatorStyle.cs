/// <summary>
/// Separator look; kControlBar draws Line with a line style, others as space.
/// </summary>
public enum ControlSeparatorStyle {
	None,
	Space,
	Line
}
