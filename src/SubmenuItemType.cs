/// <summary>
/// Submenu item kinds: none, common, double icon, double sized icon.
/// </summary>
public enum SubmenuItemType {
	None,
	Common,
	DoubleIcon,
	DoubleSizedIcon,
}
