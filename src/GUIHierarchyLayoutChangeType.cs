/// <summary>
/// Layout change kinds: none, right-to-left switch, or size change.
/// </summary>
public enum GUIHierarchyLayoutChangeType {
	None,
	RTL,
	Size
}
