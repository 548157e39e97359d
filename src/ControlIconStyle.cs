/// <summary>
/// Only Custom, which makes kControlIcons name icon textures after the icon id.
/// </summary>
public enum ControlIconStyle {
	Custom
}
