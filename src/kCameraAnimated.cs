/*
 * Camera component that flags itself as animated and switch-only and, each late update, turns its
 * transform to face the target. Awake adds the flags and sets the VR field of view, and Start
 * records the starting heading. In VR, LateUpdate rebuilds the unconstrained rotation from the
 * input transform relative to that heading, then reaims at the target and stores the final pose in
 * currentPosition and currentRotation. OnBeforeCameraChange picks the field of view that the next
 * camera switch should restore.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraAnimated")]
public class kCameraAnimated : kCameraControl {
	
	public bool looksAtTargetInPlayMode = true;
	
	/// <summary>
	/// Holds only the yaw of the starting rotation, set once in Start, so VR input rotations are
	/// applied relative to the starting heading.
	/// </summary>
	protected Quaternion originalRotationY; // For VR
	
	public override void Awake() 
	{
		base.Awake();
		
		AddFlag(CameraFlag.Animated);
		AddFlag(CameraFlag.SwitchOnly);
		
		LookAtTarget();
		
		vrFieldOfView = kConstants.CAMERA_VR_FOV_ANIMATED;
	}
	
	public override void Start() 
	{
		base.Start();
		
		// Drops pitch and roll from the starting orientation, e.g. Euler angles (20, 90, 5) become
		// (0, 90, 0).
		originalRotationY = Quaternion.Euler(0, permanentOriginals.cameraTransform.rotation.eulerAngles.y, 0);
	}
	
	public override void ResetCamera() 
	{
		base.ResetCamera();
	}
	
	public override void LateUpdate()
	{
		StoreOldAxes();
		
		UpdateCameraInputTransform();
		
		StoreNewAxes();
		
		// VR USER INPUT
		if(kGlobals.vr && cameraInputTransform != null) {
			// For LandscapeRight an extra 180 degree turn about Z is appended after the input
			// rotation; every other orientation uses the input rotation as is.
			if(Screen.orientation != ScreenOrientation.LandscapeRight) {
				unconstrainedTransform.rotation = originalRotationY * cameraInputTransform.rotation; 
			}
			else {
				unconstrainedTransform.rotation = originalRotationY * cameraInputTransform.rotation * Quaternion.Euler(0, 0, 180);	
			}
		}
		
		unconstrainedTransform.position = transform.position;
		
		LookAtTarget();
		
		// The angle offset goes on after LookAtTarget so that aiming does not overwrite it; in VR
		// it is skipped.
		if(!kGlobals.vr) ApplyCameraAngleOffset();
		
		currentPosition = transform.position;
		currentRotation = transform.rotation;
	}
	
	public override Vector3 GetUpdatedPosition()
	{
		return transform.position;	
	}
	
	public override Quaternion GetUpdatedRotation()
	{
		// Computed from positions rather than read from the transform, so it ignores directionUp
		// and the looksAtTargetInPlayMode setting.
		return Quaternion.LookRotation(target.position - transform.position);
	}
	
	public override Vector3 GetUpdatedOriginalPosition()
	{
		return GetUpdatedPosition();
	}

	public override Quaternion GetUpdatedOriginalRotation()
	{
		return GetUpdatedRotation();
	}
	
	public override void LookAtTarget() 
	{
		if(target && looksAtTargetInPlayMode) transform.LookAt(target, directionUp);   
	}
	
	public override void OnSetAnaglyph(object[] @params) 
	{ 	
		base.OnSetAnaglyph(@params); 
	}
	
	public override void OnBeforeCameraChange(object[] @params) 
	{
		kCameraControl oldCamera = @params[0] as kCameraControl;
		kCameraControl newCamera = @params[1] as kCameraControl;
		
		// Switching to this camera in VR stores the animated VR field of view; any other switch
		// restores the permanent original value.
		if(newCamera == this && kGlobals.vr) {
			originals.fieldOfView = kConstants.CAMERA_VR_FOV_ANIMATED;
		}
		else {
			originals.fieldOfView = permanentOriginals.fieldOfView;
		}
	}
	
	public override void Main() {}
}
