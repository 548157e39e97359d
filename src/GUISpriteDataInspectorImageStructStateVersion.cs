/// <summary>
/// State word of an image name (" Enabled", " Disabled", " Hover", " Normal", " Active"); None when
/// the name has none.
/// </summary>
public enum GUISpriteDataInspectorImageStructStateVersion {
	None,
	Enabled,
	Disabled,
	Hover,
	Normal,
	Active
}
