/// <summary>
/// What a window size refers to: the window or its content.
/// </summary>
public enum GUIHierarchyWindowSizeReference {
	Window,
	Content
}
