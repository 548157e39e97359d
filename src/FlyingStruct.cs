using UnityEngine;

/// <summary>
/// The flight of a camera change, sent with OnCameraChanged (params[3]): the camera that flies,
/// from where, and how fast (world units a second).
/// </summary>
[System.Serializable]
public class FlyingStruct {
	public kCameraControl toCamera;
	public FlyingInterpolation interpolation = FlyingInterpolation.Linear;
	public FlyingMethod method = FlyingMethod.LookAtTarget;
	public float speed;
	public Vector3 fromPosition;
	public Quaternion fromRotation = Quaternion.identity;
	public float fromFieldOfView;
}
