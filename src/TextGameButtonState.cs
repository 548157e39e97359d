/// <summary>
/// Text game button states: none, selected, or wrong.
/// </summary>
public enum TextGameButtonState {
	None,
	Selected,
	Wrong,
}
