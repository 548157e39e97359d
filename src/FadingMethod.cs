/// <summary>
/// Fade source: none, a solid colour, a texture, or the camera view.
/// </summary>
public enum FadingMethod {
	None,
	SolidColor,
	Texture,
	CameraView
}
