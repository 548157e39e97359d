/// <summary>
/// Extended layout reference settings; WindowSize is the only value.
/// </summary>
public enum GUIHierarchyExtendedLayoutReferenceSettings {
	WindowSize
}
