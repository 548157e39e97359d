/// <summary>
/// Default icon position: none, the tool bar or the control bar.
/// </summary>
public enum GUIHierarchyLayoutDefaultIconPosition {
	None,
	ToolBar,
	ControlBar
}
