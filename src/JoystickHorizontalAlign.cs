/// <summary>
/// Joystick horizontal placement: left, center or right, with Left as zero.
/// </summary>
public enum JoystickHorizontalAlign {
	Left,
	Center,
	Right,
}
