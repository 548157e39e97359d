using UnityEngine;
using System;

/// <summary>
/// Changes the current camera to cameraTo (its kCameraControl) through the camera manager, with the
/// transition type given; the manager runs the change, its fading and its events.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class TemplateEventCamera : TemplateEvent {
	public Camera cameraTo;
	public TransitionType transitionType = TransitionType.Switch;

	public override void Awake() {
		base.Awake();

		color = Color.cyan;
	}

	public override void SetName() {
		gameObject.name = "[Camera] ";
		if (cameraTo) gameObject.name += "(" + cameraTo.name + ")";
		if (id != String.Empty) gameObject.name += " " + id;
		details = "|change Camera <- " + (cameraTo ? cameraTo.name : "none") + " " + transitionType;
	}

	/// <summary>
	/// A cameraTo without a kCameraControl changes nothing.
	/// </summary>
	public override void StartEventSpecific(object[] @params) {
		RegisterEventStart();
			kCameraControl toCamera = cameraTo ? (kCameraControl)cameraTo.gameObject.GetComponent(typeof(kCameraControl)) : null;
			if (toCamera) k.cameraManager.ChangeCamera(toCamera, transitionType);
		RegisterEventEnd();
	}
}
