/// <summary>
/// Hint animation cycle: closed, opening, opened, then closing.
/// </summary>
public enum GUIHierarchyHintAnimationState {
	Closed,
	Opening,
	Opened,
	Closing
}
