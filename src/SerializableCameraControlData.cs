/*
 * Snapshots and restores the settings of a kCameraControl component on top of the camera and
 * transform state handled by SerializableCameraData. Setup(GameObject) and Apply(GameObject) route
 * to the kCameraControl overloads when that component exists and otherwise fall back to the camera
 * level. The typed overloads first pass the object up to the base class, which copies camera and
 * transform data, and then copy the control fields one by one. Setup and Apply must list the same
 * fields for a snapshot to round-trip.
 */
using UnityEngine;

[System.Serializable]

public class SerializableCameraControlData : SerializableCameraData
{
	public AnaglyphStruct anaglyphSettings = new AnaglyphStruct ();
	public Texture2D backgroundTexture = null;
	public bool customChange = false;
	public bool freezed = false;
	public Color fadingColor = Color.black;
	public FadingMethod fadingMethod = FadingMethod.None;
	public float fadingSpeed = 1.0f;
	public Texture2D fadingTexture = null;
	public FlyingInterpolation flyingInterpolation = FlyingInterpolation.Linear;
	public FlyingMethod flyingMethod = FlyingMethod.LookAtTarget;
	public bool flyingReversed = false;
	public float flyingSpeed = 10;
	public FlyingThresholdStruct flyingThreshold = new FlyingThresholdStruct ();
	public FogStruct fogSettings = new FogStruct ();
	public bool resetOnChange = true;
	public float shadowDistance = 300;
	public Transform target = null;
	public bool looksAtTargetInEditorMode = true;
	
	public override void Setup (GameObject _object)
	{
		// GetComponent yields null when the component is absent, and a Unity object converts to
		// false in that case, which selects the fallback branch.
		if (_object.GetComponent (typeof(kCameraControl))) {
			Setup ((kCameraControl)(_object.GetComponent (typeof(kCameraControl))));
		} else {
			base.Setup (_object);
		}
	}
	
	public override void Apply (GameObject _object)
	{
		if (_object.GetComponent (typeof(kCameraControl))) {
			Apply ((kCameraControl)(_object.GetComponent (typeof(kCameraControl))));
		} else {
			base.Apply (_object);
		}
	}
	
	/// <summary>
	/// Also called by SerializableCameraOrbitData with the control component found on the orbit's
	/// object. base.Setup reaches SerializableCameraData's GameObject handler, which records camera
	/// fields only if a Camera is present.
	/// </summary>
	public virtual void Setup (kCameraControl cameraControl)
	{
		base.Setup (cameraControl.gameObject);
		anaglyphSettings = cameraControl.anaglyphSettings;
		backgroundTexture = cameraControl.backgroundTexture;
		customChange = cameraControl.customChange;
		freezed = cameraControl.freezed;
		fadingColor = cameraControl.fadingColor;
		fadingMethod = cameraControl.fadingMethod;
		fadingSpeed = cameraControl.fadingSpeed;
		fadingTexture = cameraControl.fadingTexture;
		flyingInterpolation = cameraControl.flyingInterpolation;
		flyingMethod = cameraControl.flyingMethod;
		flyingReversed = cameraControl.flyingReversed;
		flyingSpeed = cameraControl.flyingSpeed;
		flyingThreshold = cameraControl.flyingThreshold;
		fogSettings = cameraControl.fogSettings;
		resetOnChange = cameraControl.resetOnChange;
		shadowDistance = cameraControl.shadowDistance;
		target = cameraControl.target;
		looksAtTargetInEditorMode = cameraControl.looksAtTargetInEditorMode;
	}
	
	/// <summary>
	/// Mirrors Setup: each field read there is written back here, after the camera and transform
	/// levels have been applied.
	/// </summary>
	public virtual void Apply (kCameraControl cameraControl)
	{
		base.Apply (cameraControl.gameObject);
		cameraControl.anaglyphSettings = anaglyphSettings;
		cameraControl.backgroundTexture = backgroundTexture;
		cameraControl.customChange = customChange;
		cameraControl.freezed = freezed;
		cameraControl.fadingColor = fadingColor;
		cameraControl.fadingMethod = fadingMethod;
		cameraControl.fadingSpeed = fadingSpeed;
		cameraControl.fadingTexture = fadingTexture;
		cameraControl.flyingInterpolation = flyingInterpolation;
		cameraControl.flyingMethod = flyingMethod;
		cameraControl.flyingReversed = flyingReversed;
		cameraControl.flyingSpeed = flyingSpeed;
		cameraControl.flyingThreshold = flyingThreshold;
		cameraControl.fogSettings = fogSettings;
		cameraControl.resetOnChange = resetOnChange;
		cameraControl.shadowDistance = shadowDistance;
		cameraControl.target = target;
		cameraControl.looksAtTargetInEditorMode = looksAtTargetInEditorMode;
	}
}
