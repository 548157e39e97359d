/// <summary>
/// Direction word of an image name (" RTL", " LTR"); None when the name has neither.
/// </summary>
public enum GUISpriteDataInspectorImageStructRTLVersion {
	None,
	RTL,
	LTR
}
