/*
 * Adds the orbit, pan, rotation and zoom settings of a kCameraOrbit component to the control,
 * camera and transform snapshot built by the base classes. The GameObject entry points route to
 * the kCameraOrbit overloads when that component exists and otherwise to the control level. Each
 * typed overload first hands the control component of the same object to
 * SerializableCameraControlData, which passes the object up to the camera and transform levels,
 * and then copies the orbit fields. Setup and Apply copy the same field list in the same order, so
 * a field added to one must be added to the other.
 */
using UnityEngine;

[System.Serializable]

public class SerializableCameraOrbitData : SerializableCameraControlData
{
	/// <summary>
	/// Setup(kCameraOrbit) overwrites every field below and Apply writes each one back, so these
	/// initial values matter only for a snapshot that never went through Setup.
	/// </summary>
	public bool animatedTarget = false;
	public AnimatedAxesStruct animatedAxes = new AnimatedAxesStruct ();
	public float orbitDamping = 5.0f;
	public float orbitMinimumX = 0;
	public float orbitMaximumX = 0;
	public float orbitMinimumY = 0;
	public float orbitMaximumY = 0;
	public float orbitSpeedX = 250.0f;
	public float orbitSpeedY = 200.0f;
	public OrbitZoomStruct orbitZoom = new OrbitZoomStruct ();
	
	public bool panning = false;
	public Transform panTarget = null;
	public PanAxesStruct panAxes = new PanAxesStruct ();
	public float panDamping = 5.0f;
	public float panRadius = 25;
	/// <summary>
	/// panSpeed has no initializer, so it stays at 0 until Setup copies it.
	/// </summary>
	public float panSpeed;
	
	public bool rotating = false;
	public float rotationSpeed = 5.0f;
	public RotationDirection rotationDirection = RotationDirection.AntiClockwise;
	public bool rotationGesture = true;
	public float rotationGestureStartSpeed = 65;
	public float rotationGestureStopSpeed = 30;
	
	public bool zoom = true;	
	public Transform zoomTarget = null;
	public ZoomMethod zoomMethod = ZoomMethod.Position;
	public float zoomDistance = 0;
	public float zoomDamping = 5.0f;	
	public float zoomPositionMinimum = 1.0f;
	public float zoomPositionMaximum = 100.0f;
	/// <summary>
	/// Three zoom ranges sit side by side, for position, field of view and orthographic size, and
	/// all six bounds are copied whatever zoomMethod is.
	/// </summary>
	public float zoomFieldOfViewMinimum = 1.0f;		
	public float zoomFieldOfViewMaximum = 179.0f;		
	public float zoomOrthographicMinimum = 0;
	public float zoomOrthographicMaximum = 100.0f;
	public float zoomSpeed = 40;
	
	public override void Setup (GameObject _object)
	{
		// A kCameraOrbit takes precedence; without one, the object is handled as a plain camera
		// control object, and so on down the chain.
		if (_object.GetComponent (typeof(kCameraOrbit))) {
			Setup ((kCameraOrbit)(_object.GetComponent (typeof(kCameraOrbit))));
		} else {
			base.Setup (_object);
		}
	}
	
	public override void Apply (GameObject _object)
	{
		if (_object.GetComponent (typeof(kCameraOrbit))) {
			Apply ((kCameraOrbit)(_object.GetComponent (typeof(kCameraOrbit))));
		} else {
			base.Apply (_object);
		}
	}
	
	public virtual void Setup (kCameraOrbit cameraOrbit)
	{
		// Uses the kCameraControl component that GetComponent finds on the orbit's object, so that
		// object must have one; the base overload then records control, camera and transform data.
		base.Setup ((kCameraControl)(cameraOrbit.GetComponent (typeof(kCameraControl))));
		animatedTarget = cameraOrbit.animatedTarget;
		animatedAxes = cameraOrbit.animatedAxes;
		orbitDamping = cameraOrbit.orbitDamping;
		orbitMinimumX = cameraOrbit.orbitMinimumX;		
		orbitMaximumX = cameraOrbit.orbitMaximumX;			
		orbitMinimumY = cameraOrbit.orbitMinimumY;		
		orbitMaximumY = cameraOrbit.orbitMaximumY;				
		orbitSpeedX = cameraOrbit.orbitSpeedX;
		orbitSpeedY = cameraOrbit.orbitSpeedY;
		orbitZoom = cameraOrbit.orbitZoom;
		panning = cameraOrbit.panning;
		panTarget = cameraOrbit.panTarget;
		panAxes = cameraOrbit.panAxes;
		panDamping = cameraOrbit.panDamping;
		panRadius = cameraOrbit.panRadius;
		panSpeed = cameraOrbit.panSpeed;
		rotating = cameraOrbit.rotating;
		rotationSpeed = cameraOrbit.rotationSpeed;
		rotationDirection = cameraOrbit.rotationDirection;
		rotationGesture = cameraOrbit.rotationGesture;
		rotationGestureStartSpeed = cameraOrbit.rotationGestureStartSpeed;
		rotationGestureStopSpeed = cameraOrbit.rotationGestureStopSpeed;
		zoom = cameraOrbit.zoom;
		zoomTarget = cameraOrbit.zoomTarget;
		zoomMethod = cameraOrbit.zoomMethod;
		zoomDistance = cameraOrbit.zoomDistance;
		zoomDamping = cameraOrbit.zoomDamping;
		zoomPositionMinimum = cameraOrbit.zoomPositionMinimum;
		zoomPositionMaximum = cameraOrbit.zoomPositionMaximum;
		zoomFieldOfViewMinimum = cameraOrbit.zoomFieldOfViewMinimum;	
		zoomFieldOfViewMaximum = cameraOrbit.zoomFieldOfViewMaximum;	
		zoomOrthographicMinimum = cameraOrbit.zoomOrthographicMinimum;
		zoomOrthographicMaximum = cameraOrbit.zoomOrthographicMaximum;
		zoomSpeed = cameraOrbit.zoomSpeed;
	}
	
	public virtual void Apply (kCameraOrbit cameraOrbit)
	{
		// Writes control, camera and transform values back through the same kCameraControl lookup
		// before restoring the orbit fields.
		base.Apply ((kCameraControl)(cameraOrbit.GetComponent (typeof(kCameraControl))));
		cameraOrbit.animatedTarget = animatedTarget;
		cameraOrbit.animatedAxes = animatedAxes;
		cameraOrbit.orbitDamping = orbitDamping;
		cameraOrbit.orbitMinimumX = orbitMinimumX;		
		cameraOrbit.orbitMaximumX = orbitMaximumX;			
		cameraOrbit.orbitMinimumY = orbitMinimumY;		
		cameraOrbit.orbitMaximumY = orbitMaximumY;
		cameraOrbit.orbitSpeedX = orbitSpeedX;
		cameraOrbit.orbitSpeedY = orbitSpeedY;
		cameraOrbit.orbitZoom = orbitZoom;
		cameraOrbit.panning = panning;
		cameraOrbit.panTarget = panTarget;
		cameraOrbit.panAxes = panAxes;
		cameraOrbit.panDamping = panDamping;
		cameraOrbit.panRadius = panRadius;		
		cameraOrbit.panSpeed = panSpeed;
		cameraOrbit.rotating = rotating;
		cameraOrbit.rotationSpeed = rotationSpeed;
		cameraOrbit.rotationDirection = rotationDirection;
		cameraOrbit.rotationGesture = rotationGesture;
		cameraOrbit.rotationGestureStartSpeed = rotationGestureStartSpeed;
		cameraOrbit.rotationGestureStopSpeed = rotationGestureStopSpeed;
		cameraOrbit.zoom = zoom;
		cameraOrbit.zoomTarget = zoomTarget;
		cameraOrbit.zoomMethod = zoomMethod;
		cameraOrbit.zoomDistance = zoomDistance;
		cameraOrbit.zoomDamping = zoomDamping;
		cameraOrbit.zoomPositionMinimum = zoomPositionMinimum;
		cameraOrbit.zoomPositionMaximum = zoomPositionMaximum;
		cameraOrbit.zoomFieldOfViewMinimum = zoomFieldOfViewMinimum;	
		cameraOrbit.zoomFieldOfViewMaximum = zoomFieldOfViewMaximum;	
		cameraOrbit.zoomOrthographicMinimum = zoomOrthographicMinimum;
		cameraOrbit.zoomOrthographicMaximum = zoomOrthographicMaximum;
		cameraOrbit.zoomSpeed = zoomSpeed;
	}
}
