/// <summary>
/// Text selection states: none, normal, or wrong, in that order.
/// </summary>
public enum TextSelectedState {
	None,
	Normal,
	Wrong,
}
