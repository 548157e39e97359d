/// <summary>
/// Traits of a camera, combined: kCameraControl keeps them with AddFlag and answers HasFlag.
/// </summary>
[System.Flags]
public enum CameraFlag {
	PositionZoomable = 1,
	FieldOfViewZoomable = 2,
	OrthographicZoomable = 4,
	Animated = 8,
	JoystickNavigated = 16,
	SwitchOnly = 32
}
