/// <summary>
/// Debug line end: the From point or the To point.
/// </summary>
public enum GUIHierarchyElementDebugLineType {
	From,
	To
}
