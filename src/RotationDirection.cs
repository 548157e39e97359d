/// <summary>
/// The way kCameraOrbit turns by itself, seen from above.
/// </summary>
public enum RotationDirection {
	AntiClockwise,
	Clockwise,
}
