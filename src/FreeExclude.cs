/// <summary>
/// Nine exclusion targets: screen, GUI, texts, joystick, GUI element, bars, menu button.
/// </summary>
public enum FreeExclude {
	Screen,
	GUI,
	Text2D,
	Text3D,
	Joystick,
	GUIElement,
	ContrastBar,
	ZoomBar,
	MenuButton
}
