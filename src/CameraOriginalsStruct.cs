using UnityEngine;

/// <summary>
/// The values a camera had when they were last recorded: its own and its target's transform, the
/// view and the anaglyph settings.
/// </summary>
[System.Serializable]
public class CameraOriginalsStruct {
	/// <summary>
	/// A transform's world position and rotation, copied.
	/// </summary>
	[System.Serializable]
	public class TransformStruct {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
	}

	public TransformStruct cameraTransform = new TransformStruct();
	public TransformStruct targetTransform = new TransformStruct();
	public float fieldOfView;
	public float orthographicSize;
	public int cullingMask;
	public float shadowDistance;
	public float eyeDistance;
	public float focalPointDistance;

	public virtual void SetCameraTransform(Transform transform) {
		cameraTransform.position = transform.position;
		cameraTransform.rotation = transform.rotation;
	}

	public virtual void SetTargetTransform(Transform transform) {
		targetTransform.position = transform.position;
		targetTransform.rotation = transform.rotation;
	}
}
