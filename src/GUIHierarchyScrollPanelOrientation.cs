/// <summary>
/// Scroll panel orientation: vertical or horizontal, with Vertical as zero.
/// </summary>
public enum GUIHierarchyScrollPanelOrientation {
	Vertical,
	Horizontal
}
