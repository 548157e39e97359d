/// <summary>
/// Control button kinds; kControlBar draws Image buttons as a bare icon box.
/// </summary>
public enum ControlButtonType {
	None,
	Button,
	ButtonFixed,
	ButtonStretched,
	Separator,
	Image
}
