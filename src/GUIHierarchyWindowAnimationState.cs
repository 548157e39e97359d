/// <summary>
/// Window animation cycle: closed, opening, opened, then closing.
/// </summary>
public enum GUIHierarchyWindowAnimationState {
	Closed,
	Opening,
	Opened,
	Closing
}
