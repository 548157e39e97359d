/// <summary>
/// Single value naming a quit caused by the tool bar exit button.
/// </summary>
public enum ApplicationQuitEvent {
	ToolBarExitButton
}
