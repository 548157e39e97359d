/// <summary>
/// Table hierarchy levels: none, table, row, and cell.
/// </summary>
public enum GUIHierarchyTableElementType {
	None,
	Table,
	Row,
	Cell
}
