/// <summary>
/// The fade of a camera change: the camera faded to, the method and the speed (CameraFader.Setup).
/// </summary>
[System.Serializable]
public class FadingStruct {
	public kCameraControl toCamera;
	public FadingMethod method = FadingMethod.None;
	public float speed;
}
