/// <summary>
/// Button is a plain tool button; Slider adds a value slider.
/// </summary>
public enum ToolButtonType {
	Button,
	Slider,
}
