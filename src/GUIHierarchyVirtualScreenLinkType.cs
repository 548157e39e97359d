/// <summary>
/// Virtual screen link kinds: custom UI or overlay.
/// </summary>
public enum GUIHierarchyVirtualScreenLinkType {
	CustomUI,
	Overlay
}
