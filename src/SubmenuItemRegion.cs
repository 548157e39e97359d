/// <summary>
/// Clicked part of a submenu item, carried by DoSubmenuItemClick.
/// </summary>
public enum SubmenuItemRegion {
	None,
	Icon,
	IconLeft,
	IconRight,
	Label,
}
