/// <summary>
/// Text data progress: none, updated, right-to-left processing, right-to-left done.
/// </summary>
public enum GUITextDataState {
	None,
	Updated,
	RTLProcessing,
	RTLDone
}
