/// <summary>
/// Popup menu item kinds: none, common, or slider item.
/// </summary>
public enum PopupMenuItemType {
	None,
	Common,
	Slider,
}
