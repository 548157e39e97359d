/// <summary>
/// Visibility change modes: visible, hidden, set, or reset.
/// </summary>
public enum TemplateEventSetVisibilityMode {
	Visible,
	Hidden,
	Set,
	Reset,
}
