/// <summary>
/// How the camera manager changed the camera (OnCameraChanged, params[2]): at once, through a
/// fade, or by flying the new camera from the old one's view.
/// </summary>
public enum CameraChangeMethod {
	Switch,
	Fading,
	Flying,
}
