/// <summary>
/// Window content change phase: none, fading out, or fading in.
/// </summary>
public enum GUIHierarchyWindowContentChangeState {
	None,
	FadingOut,
	FadingIn
}
