/// <summary>
/// Window draw tool panel kinds: colour panel or line panel.
/// </summary>
public enum GUIHierarchyWindowDrawToolPanelType {
	Color,
	Line
}
