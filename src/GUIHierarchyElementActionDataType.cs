/// <summary>
/// Action data type enum whose only member is None.
/// </summary>
public enum GUIHierarchyElementActionDataType {
	None
}
