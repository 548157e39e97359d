using UnityEngine;

/// <summary>
/// A camera that stays where it is placed and, in play mode, keeps looking at its target.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraFixed")]
public class kCameraFixed : kCameraControl {
	public bool looksAtTargetInPlayMode = true;

	public override void LookAtTarget() {
		if (target == null) return;
		if (Application.isPlaying ? looksAtTargetInPlayMode : looksAtTargetInEditorMode) transform.LookAt(target, directionUp);
	}
}
