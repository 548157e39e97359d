/// <summary>
/// Which draw tool subpanel shows: none, colour or line width.
/// </summary>
public enum DrawToolSubPanelType {
	None,
	Color,
	LineWidth
}
