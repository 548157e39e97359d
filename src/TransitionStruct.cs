/// <summary>
/// The camera change in progress: from and to which camera, how, and how far along (smoothTime 0..1).
/// </summary>
[System.Serializable]
public class TransitionStruct {
	public kCameraControl fromCamera;
	public kCameraControl toCamera;
	public TransitionType transitionType = TransitionType.Switch;
	public FadingStruct fadingStruct;
	public FlyingStruct flyingStruct;
	public float smoothTime;
	public int layerMask;
}
