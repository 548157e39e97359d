/// <summary>
/// Clicked part of a popup menu item, carried by DoPopupMenuItemClick.
/// </summary>
public enum PopupMenuItemRegion {
	None,
	Icon,
	Label,
	SubmenuIcon,
}
