/// <summary>
/// Tool bar states: none, opening, opened, closing, closed, changing.
/// </summary>
public enum ToolBarState {
	None,
	Opening,
	Opened,
	Closing,
	Closed,
	Changing,
}
