using UnityEngine;

/// <summary>
/// A camera that orbits its target: a pointer drag rotates it, the right button pans it, the
/// wheel, the joystick and the zoom bar zoom it (distance, field of view or orthographic size),
/// each eased by its damping and kept within the limits that the Camera*Settings components set.
/// It can also turn by itself (rotating) and follow a two-finger twist (rotationGesture).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraOrbit")]
public class kCameraOrbit : kCameraControl {
	public bool animatedTarget;
	public AnimatedAxesStruct animatedAxes = new AnimatedAxesStruct();
	public float orbitDamping = 5.0f;
	/// <summary>Yaw limits in degrees; equal values mean no limit.</summary>
	public float orbitMinimumX;
	public float orbitMaximumX;
	/// <summary>Pitch limits in degrees; equal values mean no limit.</summary>
	public float orbitMinimumY;
	public float orbitMaximumY;
	public float orbitSpeedX = 250.0f;
	public float orbitSpeedY = 200.0f;
	public OrbitZoomStruct orbitZoom = new OrbitZoomStruct();

	public bool panning;
	public Transform panTarget;
	public PanAxesStruct panAxes = new PanAxesStruct();
	public float panDamping = 5.0f;
	public float panRadius = 25;
	public float panSpeed;

	public bool rotating;
	public float rotationSpeed = 5.0f;
	public RotationDirection rotationDirection = RotationDirection.AntiClockwise;
	public bool rotationGesture = true;
	/// <summary>A two-finger twist faster than this (degrees a second) starts turning the view.</summary>
	public float rotationGestureStartSpeed = 65;
	/// <summary>A twist slower than this stops it.</summary>
	public float rotationGestureStopSpeed = 30;

	public bool zoom = true;
	public Transform zoomTarget;
	public ZoomMethod zoomMethod = ZoomMethod.Position;
	/// <summary>Distance to the target; 0 takes the distance the camera starts at.</summary>
	public float zoomDistance;
	public float zoomDamping = 5.0f;
	public float zoomPositionMinimum = 1.0f;
	public float zoomPositionMaximum = 100.0f;
	public float zoomFieldOfViewMinimum = 1.0f;
	public float zoomFieldOfViewMaximum = 179.0f;
	public float zoomOrthographicMinimum;
	public float zoomOrthographicMaximum = 100.0f;
	public float zoomSpeed = 40;

	protected float orbitX, orbitY, desiredOrbitX, desiredOrbitY;
	protected float zoomValue, desiredZoomValue;
	protected Vector3 panOffset, desiredPanOffset;
	protected bool rotatingByDrag, panningByDrag, gestureRotating;
	protected float gestureAngle = float.NaN;
	protected float joystickMove, joystickTurn;

	// Limits pushed by the settings components (CameraRotation*Settings, CameraOrbitSoftZoomLimitSettings, ...).
	protected bool useDynamicMinimumY;
	protected Transform rotationTarget;
	protected Transform rotationTargetAxisReference;
	protected bool useCameraRotationX = true;
	protected bool useCameraRotationY = true;
	protected float pitchSpeed = 1;
	protected float rotationYMinimum;
	protected float rotationYMaximum = 1;
	protected float normalizedZoomSpeed = 1;
	protected bool softZoomPositionMinimumSet, softZoomPositionMaximumSet, softZoomFOVMinimumSet, softZoomFOVMaximumSet;
	protected float softZoomPositionMinimum, softZoomPositionMaximum, softZoomFOVMinimum, softZoomFOVMaximum;
	protected bool initializedOrbit;

	public override void Awake() {
		base.Awake();
		if (!zoom) return;
		if (zoomMethod == ZoomMethod.Position) AddFlag(CameraFlag.PositionZoomable);
		else if (zoomMethod == ZoomMethod.FieldOfView) AddFlag(CameraFlag.FieldOfViewZoomable);
		else AddFlag(CameraFlag.OrthographicZoomable);
	}

	public override void Start() {
		base.Start();
		UpdateDesiredVariables();
	}

	/// <summary>
	/// Reads the orbit back from where the camera is now (angles, distance, view), so input goes on
	/// from there instead of easing back to older values.
	/// </summary>
	public virtual void UpdateDesiredVariables() {
		Transform pivot = GetPivot();
		Camera cam = GetComponent<Camera>();
		if (pivot != null) {
			Vector3 offset = Quaternion.Inverse(GetAxisReference()) * (transform.position - pivot.position - panOffset);
			float distance = offset.magnitude;
			if (distance > 0.0001f) {
				orbitX = Mathf.Atan2(-offset.x, -offset.z) * Mathf.Rad2Deg;
				orbitY = (float)System.Math.Asin(Mathf.Clamp(offset.y / distance, -1, 1)) * Mathf.Rad2Deg;
			}
			// A zoomDistance set in the inspector wins at start; later the real distance is read.
			if (initializedOrbit || zoomDistance <= 0) zoomDistance = distance;
		}
		initializedOrbit = true;
		desiredOrbitX = orbitX;
		desiredOrbitY = orbitY;
		desiredPanOffset = panOffset;
		if (zoomMethod == ZoomMethod.Position) zoomValue = ZoomFromValue(zoomDistance);
		else if (cam != null && zoomMethod == ZoomMethod.FieldOfView) zoomValue = ZoomFromValue(cam.fieldOfView);
		else if (cam != null) zoomValue = ZoomFromValue(cam.orthographicSize);
		desiredZoomValue = zoomValue;
	}

	public override void LateUpdate() {
		StoreNewAxes();
		// The frame a press starts, the pointer may have jumped there: the drag starts from it.
		Vector2 axes = Input.GetButtonDown("Fire1") ? Vector2.zero : GetInputAxes();
		StoreOldAxes();
		UpdateCameraInputTransform();
		if (!initializedOrbit) UpdateDesiredVariables();
		if (IsFlying()) return;

		if (!freezed) UpdateInput(axes);
		UpdateAutoRotation();
		ClampDesired();

		float t = Mathf.Clamp01(Time.deltaTime * orbitDamping);
		orbitX = Mathf.LerpAngle(orbitX, desiredOrbitX, t);
		orbitY = Mathf.Lerp(orbitY, desiredOrbitY, t);
		zoomValue = Mathf.Lerp(zoomValue, desiredZoomValue, Mathf.Clamp01(Time.deltaTime * zoomDamping));
		panOffset = Vector3.Lerp(panOffset, desiredPanOffset, Mathf.Clamp01(Time.deltaTime * panDamping));

		ApplyOrbit();
		ApplyCameraAngleOffset();
		currentPosition = transform.position;
		currentRotation = transform.rotation;
	}

	protected virtual void UpdateInput(Vector2 axes) {
		bool free = k.input == null || k.input.IsMouseFree();
		if (Input.GetButtonDown("Fire1") && free) rotatingByDrag = true;
		if (Input.GetButtonDown("Fire2") && free && panning && kGlobals.panning) panningByDrag = true;

		if (rotatingByDrag) {
			if (Input.GetButton("Fire1")) {
				// GetInputAxes is old minus new, so a drag to the right gives a negative x.
				float dx = useCameraRotationY ? -axes.x * orbitSpeedX * 0.002f : 0;
				float dy = useCameraRotationX ? axes.y * orbitSpeedY * 0.002f * pitchSpeed : 0;
				desiredOrbitX += dx;
				desiredOrbitY += dy;
			} else rotatingByDrag = false;
		}

		if (rotationGesture && kGlobals.rotationGesture && useCameraRotationY) UpdateRotationGesture();

		if (panningByDrag) {
			if (Input.GetButton("Fire2")) {
				float speed = (panSpeed > 0 ? panSpeed : 1) * 0.001f * Mathf.Max(1, GetDistance());
				desiredPanOffset += transform.right * axes.x * speed + transform.up * axes.y * speed;
			} else panningByDrag = false;
		}

		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if (zoom && scroll != 0 && free) ZoomBy(scroll * normalizedZoomSpeed);
		if (zoom && joystickMove != 0) ZoomBy(joystickMove * Time.deltaTime);
		if (useCameraRotationY) desiredOrbitX += joystickTurn * orbitSpeedX * 0.5f * Time.deltaTime;
	}

	/// <summary>
	/// Moves the desired zoom by a normalized step; pushing past the nearest or farthest limit
	/// starts the overflow event object's events.
	/// </summary>
	protected virtual void ZoomBy(float step) {
		float range = Mathf.Max(0.0001f, Mathf.Abs(GetZoomMaximum() - GetZoomMinimum()));
		float next = desiredZoomValue + step * zoomSpeed / range;
		if (next > 1 && desiredZoomValue >= 1 && overflowMinEvent != null) overflowMinEvent.SendMessage("StartEvent", SendMessageOptions.DontRequireReceiver);
		if (next < 0 && desiredZoomValue <= 0 && overflowMaxEvent != null) overflowMaxEvent.SendMessage("StartEvent", SendMessageOptions.DontRequireReceiver);
		desiredZoomValue = Mathf.Clamp01(next);
	}

	/// <summary>
	/// Two fingers turning on the screen turn the view with them once they turn faster than the
	/// start speed, until they slow below the stop speed (degrees a second).
	/// </summary>
	protected virtual void UpdateRotationGesture() {
		if (Input.touchCount != 2) {
			gestureRotating = false;
			gestureAngle = float.NaN;
			return;
		}
		Vector2 line = Input.GetTouch(1).position - Input.GetTouch(0).position;
		float angle = Mathf.Atan2(line.y, line.x) * Mathf.Rad2Deg;
		if (!float.IsNaN(gestureAngle) && Time.deltaTime > 0) {
			float delta = Mathf.DeltaAngle(gestureAngle, angle);
			float speed = Mathf.Abs(delta) / Time.deltaTime;
			if (!gestureRotating && speed > rotationGestureStartSpeed) gestureRotating = true;
			else if (gestureRotating && speed < rotationGestureStopSpeed) gestureRotating = false;
			if (gestureRotating) desiredOrbitX -= delta;
		}
		gestureAngle = angle;
	}

	protected virtual void UpdateAutoRotation() {
		if (rotatingByDrag || gestureRotating || !rotating || !kGlobals.rotating) return;
		float direction = rotationDirection == RotationDirection.AntiClockwise ? -1 : 1;
		desiredOrbitX += direction * rotationSpeed * Time.deltaTime;
	}

	protected virtual void ClampDesired() {
		if (orbitMinimumX != orbitMaximumX) desiredOrbitX = Mathf.Clamp(desiredOrbitX, orbitMinimumX, orbitMaximumX);
		if (orbitMinimumY != orbitMaximumY) {
			float minimum = Mathf.Lerp(orbitMinimumY, orbitMaximumY, rotationYMinimum);
			float maximum = Mathf.Lerp(orbitMinimumY, orbitMaximumY, rotationYMaximum);
			desiredOrbitY = Mathf.Clamp(desiredOrbitY, minimum, maximum);
		} else desiredOrbitY = Mathf.Clamp(desiredOrbitY, -89.9f, 89.9f);
		if (useDynamicMinimumY) {
			// The camera stays above the ground plane (y = 0): the farther out, the lower it may look
			// up from.
			Transform pivot = GetPivot();
			float distance = GetDistance();
			if (pivot != null && distance > 0) {
				float minimum = (float)System.Math.Asin(Mathf.Clamp(-pivot.position.y / distance, -1, 1)) * Mathf.Rad2Deg;
				if (desiredOrbitY < minimum) desiredOrbitY = minimum;
			}
		}
		if (desiredPanOffset.magnitude > panRadius) desiredPanOffset = desiredPanOffset.normalized * panRadius;
	}

	protected virtual void ApplyOrbit() {
		Camera cam = GetComponent<Camera>();
		float value = ValueFromZoom(zoomValue);
		if (zoomMethod == ZoomMethod.Position) zoomDistance = value;
		else if (cam != null && zoomMethod == ZoomMethod.FieldOfView) cam.fieldOfView = value;
		else if (cam != null) cam.orthographicSize = value;

		if (GetPivot() != null) {
			transform.rotation = GetUpdatedRotation();
			transform.position = GetUpdatedPosition();
		} else if (transform.rotation == currentRotation) transform.rotation = unconstrainedTransform.rotation;
		unconstrainedTransform.position = transform.position;
		unconstrainedTransform.rotation = transform.rotation;
	}

	public override Vector3 GetUpdatedPosition() {
		Transform pivot = GetPivot();
		if (pivot == null) return transform.position;
		return pivot.position + panOffset + GetUpdatedRotation() * new Vector3(0, 0, -zoomDistance);
	}

	public override Quaternion GetUpdatedRotation() {
		if (GetPivot() == null) return unconstrainedTransform != null ? unconstrainedTransform.rotation : transform.rotation;
		return GetAxisReference() * Quaternion.Euler(orbitY, orbitX, 0);
	}

	public override void ResetCamera() {
		base.ResetCamera();
		panOffset = Vector3.zero;
		gestureRotating = false;
		zoomDistance = 0;
		initializedOrbit = false;
		UpdateDesiredVariables();
	}

	/// <summary>The point the orbit turns around: the rotation target if set, else the target.</summary>
	protected virtual Transform GetPivot() {
		if (rotationTarget != null) return rotationTarget;
		if (panTarget != null) return panTarget;
		return target;
	}

	protected virtual Quaternion GetAxisReference() {
		return rotationTargetAxisReference != null ? rotationTargetAxisReference.rotation : Quaternion.identity;
	}

	protected virtual float GetDistance() {
		return zoomDistance;
	}

	protected virtual float GetZoomMinimum() {
		if (zoomMethod == ZoomMethod.Position) return softZoomPositionMinimumSet ? softZoomPositionMinimum : zoomPositionMinimum;
		if (zoomMethod == ZoomMethod.FieldOfView) return softZoomFOVMinimumSet ? softZoomFOVMinimum : zoomFieldOfViewMinimum;
		return zoomOrthographicMinimum;
	}

	protected virtual float GetZoomMaximum() {
		if (zoomMethod == ZoomMethod.Position) return softZoomPositionMaximumSet ? softZoomPositionMaximum : zoomPositionMaximum;
		if (zoomMethod == ZoomMethod.FieldOfView) return softZoomFOVMaximumSet ? softZoomFOVMaximum : zoomFieldOfViewMaximum;
		return zoomOrthographicMaximum;
	}

	/// <summary>Zoom 1 is the nearest (smallest) value, 0 the farthest.</summary>
	protected virtual float ValueFromZoom(float _zoom) {
		return Mathf.Lerp(GetZoomMaximum(), GetZoomMinimum(), _zoom);
	}

	protected virtual float ZoomFromValue(float value) {
		float minimum = GetZoomMinimum(), maximum = GetZoomMaximum();
		if (Mathf.Approximately(minimum, maximum)) return 0;
		return Mathf.Clamp01((maximum - value) / (maximum - minimum));
	}

	public override float GetZoom() {
		return desiredZoomValue;
	}

	public override void SetZoom(float _zoom) {
		desiredZoomValue = Mathf.Clamp01(_zoom);
	}

	/// <summary>
	/// params: the joystick's object, move (zooms), turn (rotates). The camera keeps them each frame
	/// until the release (zero vectors) stops it.
	/// </summary>
	public virtual void OnJoystickMoveTurn(object[] @params) {
		if (@params.Length < 3 || (@params[0] as GameObject) != gameObject) return;
		joystickMove = @params[1] is float ? (float)@params[1] : 0;
		joystickTurn = @params[2] is float ? (float)@params[2] : 0;
	}

	public virtual void SetUseDynamicMinimumY(bool use) {
		useDynamicMinimumY = use;
	}

	public virtual void SetRotationTarget(Transform _rotationTarget) {
		rotationTarget = _rotationTarget;
		if (initializedOrbit) UpdateDesiredVariables();
	}

	public virtual void SetRotationTargetAxisReference(Transform reference) {
		rotationTargetAxisReference = reference;
		if (initializedOrbit) UpdateDesiredVariables();
	}

	public virtual void SetUseCameraRotaionX(bool use) {
		useCameraRotationX = use;
	}

	public virtual void SetUseCameraRotaionY(bool use) {
		useCameraRotationY = use;
	}

	/// <summary>
	/// Pitch speed, and the pitch range as parts (0..1) of orbitMinimumY..orbitMaximumY.
	/// </summary>
	public virtual void SetRotationY(float speed, float minimum, float maximum) {
		pitchSpeed = speed;
		rotationYMinimum = Mathf.Clamp01(Mathf.Min(minimum, maximum));
		rotationYMaximum = Mathf.Clamp01(Mathf.Max(minimum, maximum));
	}

	public virtual void SetNormalizedZoomSpeed(float speed) {
		normalizedZoomSpeed = speed;
	}

	public virtual void SetSoftZoomDamping(float damping) {
		zoomDamping = damping;
	}

	/// <summary>
	/// The soft limits narrow the hard zoom range; the camera keeps its distance or view (clamped
	/// into the new range).
	/// </summary>
	public virtual void SetSoftZoomPositionMinimum(float value) {
		SetSoftZoomLimit(ref softZoomPositionMinimum, ref softZoomPositionMinimumSet, value, zoomPositionMinimum, zoomPositionMaximum);
	}

	public virtual void SetSoftZoomPositionMaximum(float value) {
		SetSoftZoomLimit(ref softZoomPositionMaximum, ref softZoomPositionMaximumSet, value, zoomPositionMinimum, zoomPositionMaximum);
	}

	public virtual void SetSoftZoomFOVMinimum(float value) {
		SetSoftZoomLimit(ref softZoomFOVMinimum, ref softZoomFOVMinimumSet, value, zoomFieldOfViewMinimum, zoomFieldOfViewMaximum);
	}

	public virtual void SetSoftZoomFOVMaximum(float value) {
		SetSoftZoomLimit(ref softZoomFOVMaximum, ref softZoomFOVMaximumSet, value, zoomFieldOfViewMinimum, zoomFieldOfViewMaximum);
	}

	protected virtual void SetSoftZoomLimit(ref float limit, ref bool limitSet, float value, float minimum, float maximum) {
		float current = ValueFromZoom(zoomValue), desired = ValueFromZoom(desiredZoomValue);
		limit = Mathf.Clamp(value, minimum, maximum);
		limitSet = true;
		if (!initializedOrbit) return;
		zoomValue = ZoomFromValue(current);
		desiredZoomValue = ZoomFromValue(desired);
	}

	public virtual float GetSoftZoomFOVMinimum() {
		if (softZoomFOVMinimumSet) return softZoomFOVMinimum;
		return GetComponent<Camera>() != null ? GetComponent<Camera>().fieldOfView : zoomFieldOfViewMinimum;
	}

	public virtual float GetSoftZoomFOVMaximum() {
		if (softZoomFOVMaximumSet) return softZoomFOVMaximum;
		return GetComponent<Camera>() != null ? GetComponent<Camera>().fieldOfView : zoomFieldOfViewMaximum;
	}
}
