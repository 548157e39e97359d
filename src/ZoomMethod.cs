/// <summary>
/// What kCameraOrbit's zoom changes: the distance to the target, the field of view, or the
/// orthographic size.
/// </summary>
public enum ZoomMethod {
	Position,
	FieldOfView,
	Orthographic,
}
