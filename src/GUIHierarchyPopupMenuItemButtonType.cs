/// <summary>
/// Popup menu item button parts: icon, left icon, right icon, label, submenu icon.
/// </summary>
public enum GUIHierarchyPopupMenuItemButtonType {
	Icon,
	IconLeft,
	IconRight,
	Label,
	SubmenuIcon
}
