/// <summary>
/// Tool bar display modes: wide or narrow, with Wide as zero.
/// </summary>
public enum GUIHierarchyToolBarDisplayMode {
	Wide,
	Narrow
}
