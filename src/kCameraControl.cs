using UnityEngine;

/// <summary>
/// Base of the scene's cameras (kCameraOrbit, kCameraFixed, kCameraAnimated): the settings that
/// kCameraManager uses for a camera change, the recorded originals a change resets to, the angle
/// offset that keeps the view centred beside an open window, and freezing for the draw tool.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraControl")]
public class kCameraControl : kModifiedInput {
	public AnaglyphStruct anaglyphSettings = new AnaglyphStruct();
	public Texture2D backgroundTexture;
	/// <summary>The camera manager leaves the pose alone on a change (no reset to the originals).</summary>
	public bool customChange;
	/// <summary>A frozen camera ignores user input (draw tool, screenshot mode, fader snapshots).</summary>
	public bool freezed;
	public Color fadingColor = Color.black;
	public FadingMethod fadingMethod = FadingMethod.None;
	public float fadingSpeed = 1.0f;
	public Texture2D fadingTexture;
	public FlyingInterpolation flyingInterpolation = FlyingInterpolation.Linear;
	public FlyingMethod flyingMethod = FlyingMethod.LookAtTarget;
	public bool flyingReversed;
	public float flyingSpeed = 10;
	public FlyingThresholdStruct flyingThreshold = new FlyingThresholdStruct();
	public FogStruct fogSettings = new FogStruct();
	public bool resetOnChange = true;
	public float shadowDistance = 300;
	public Transform target;
	public bool looksAtTargetInEditorMode = true;

	protected float vrFieldOfView = 90;
	protected CameraOriginalsStruct originals = new CameraOriginalsStruct();
	protected CameraOriginalsStruct permanentOriginals = new CameraOriginalsStruct();
	protected Transform cameraInputTransform;
	/// <summary>The pose before the angle offset is applied.</summary>
	protected Transform unconstrainedTransform;
	protected Vector3 currentPosition;
	protected Quaternion currentRotation = Quaternion.identity;
	protected Vector3 directionUp = Vector3.up;

	protected CameraFlag flags;
	protected bool fading;
	protected bool flying;
	protected kCustomWindow cameraAngleOffsetWindow;
	protected float cameraAngleOffset;
	protected GameObject overflowMinEvent;
	protected GameObject overflowMaxEvent;
	protected Color originalBackgroundColor;

	public virtual void Awake() {
		unconstrainedTransform = new GameObject(name + " (Unconstrained)").transform;
		if (k.temporary != null) k.temporary.Attach(unconstrainedTransform);
		unconstrainedTransform.position = transform.position;
		unconstrainedTransform.rotation = transform.rotation;
		currentPosition = transform.position;
		currentRotation = transform.rotation;
		if (GetComponent<Camera>() != null) originalBackgroundColor = GetComponent<Camera>().backgroundColor;
		// Recorded here too: a camera that starts switched off has no Start before it is changed to.
		UpdateCameraOriginals();
		UpdateCameraPermanentOriginals();
	}

	public virtual void Start() {
		UpdateCameraOriginals();
		UpdateCameraPermanentOriginals();
	}

	public virtual void LateUpdate() {
		StoreOldAxes();
		UpdateCameraInputTransform();
		StoreNewAxes();
		// During a flight the camera manager moves the camera.
		if (IsFlying()) return;
		// The offset of the last frame is taken off again unless something else turned the camera.
		if (transform.rotation == currentRotation) transform.rotation = unconstrainedTransform.rotation;
		unconstrainedTransform.position = transform.position;
		LookAtTarget();
		unconstrainedTransform.rotation = transform.rotation;
		ApplyCameraAngleOffset();
		currentPosition = transform.position;
		currentRotation = transform.rotation;
	}

	/// <summary>Where the camera is this frame, before any transition moves it.</summary>
	public virtual Vector3 GetUpdatedPosition() {
		return unconstrainedTransform != null ? unconstrainedTransform.position : transform.position;
	}

	public virtual Quaternion GetUpdatedRotation() {
		return unconstrainedTransform != null ? unconstrainedTransform.rotation : transform.rotation;
	}

	/// <summary>Where a change to this camera ends: its recorded originals.</summary>
	public virtual Vector3 GetUpdatedOriginalPosition() {
		return originals.cameraTransform.position;
	}

	public virtual Quaternion GetUpdatedOriginalRotation() {
		return originals.cameraTransform.rotation;
	}

	public virtual Vector3 GetCurrentPosition() {
		return currentPosition;
	}

	public virtual Quaternion GetCurrentRotation() {
		return currentRotation;
	}

	public virtual void LookAtTarget() {
		if (target == null) return;
		if (Application.isPlaying || looksAtTargetInEditorMode) transform.LookAt(target, directionUp);
	}

	/// <summary>Puts the camera back to its recorded originals (pose, view, stereo settings).</summary>
	public virtual void ResetCamera() {
		transform.position = originals.cameraTransform.position;
		transform.rotation = originals.cameraTransform.rotation;
		if (unconstrainedTransform != null) {
			unconstrainedTransform.position = transform.position;
			unconstrainedTransform.rotation = transform.rotation;
		}
		Camera cam = GetComponent<Camera>();
		if (cam != null) {
			cam.fieldOfView = originals.fieldOfView;
			cam.orthographicSize = originals.orthographicSize;
			cam.cullingMask = originals.cullingMask;
		}
		shadowDistance = originals.shadowDistance;
		anaglyphSettings.eyeDistance = originals.eyeDistance;
		anaglyphSettings.focalPointDistance = originals.focalPointDistance;
		currentPosition = transform.position;
		currentRotation = transform.rotation;
	}

	public virtual void UpdateCameraOriginals() {
		RecordOriginals(originals);
	}

	public virtual void UpdateCameraPermanentOriginals() {
		RecordOriginals(permanentOriginals);
	}

	protected virtual void RecordOriginals(CameraOriginalsStruct record) {
		record.SetCameraTransform(transform);
		if (target != null) record.SetTargetTransform(target);
		Camera cam = GetComponent<Camera>();
		if (cam != null) {
			record.fieldOfView = cam.fieldOfView;
			record.orthographicSize = cam.orthographicSize;
			record.cullingMask = cam.cullingMask;
		}
		record.shadowDistance = shadowDistance;
		record.eyeDistance = anaglyphSettings.eyeDistance;
		record.focalPointDistance = anaglyphSettings.focalPointDistance;
	}

	public virtual void AddFlag(CameraFlag flag) {
		flags |= flag;
	}

	public virtual bool HasFlag(CameraFlag flag) {
		return (flags & flag) == flag;
	}

	/// <summary>Normalized zoom, 0 (far) to 1 (near); a camera without zoom stays at 0.</summary>
	public virtual float GetZoom() {
		return 0;
	}

	public virtual void SetZoom(float zoom) {
	}

	public virtual void SetFading(bool _fading) {
		fading = _fading;
	}

	public virtual bool IsFading() {
		return fading;
	}

	public virtual void SetFlying(bool _flying) {
		flying = _flying;
	}

	public virtual bool IsFlying() {
		return flying;
	}

	/// <summary>
	/// On: the camera clears to an opaque background, so its snapshot covers the view wholly.
	/// Off: the background colour it had at start.
	/// </summary>
	public virtual void SetClearAlpha(bool clearAlpha) {
		Camera cam = GetComponent<Camera>();
		if (cam == null) return;
		Color color = originalBackgroundColor;
		if (clearAlpha) color.a = 1;
		cam.backgroundColor = color;
	}

	public virtual void SetCameraInputTransform(Transform _cameraInputTransform) {
		cameraInputTransform = _cameraInputTransform;
	}

	/// <summary>Keeps the input pivot (the VR head) at the camera; the sensor turns it.</summary>
	public virtual void UpdateCameraInputTransform() {
		if (cameraInputTransform != null) cameraInputTransform.position = transform.position;
	}

	public virtual void SetCameraAngleOffsetWindow(kCustomWindow window) {
		cameraAngleOffsetWindow = window;
	}

	/// <summary>
	/// While the linked window is open, the view turns sideways so that the middle of the screen
	/// part the window leaves free lies where the middle of the screen was (a window on the right
	/// turns the view right). The offset eases in and out.
	/// </summary>
	public virtual void ApplyCameraAngleOffset() {
		float desired = 0;
		Camera cam = GetComponent<Camera>();
		if (cameraAngleOffsetWindow != null && cameraAngleOffsetWindow.GetVisible() && cam != null && !cam.orthographic && Screen.width > 0) {
			Rect windowRect = cameraAngleOffsetWindow.GetWindowRect();
			float shift = windowRect.center.x > Screen.width / 2f ? windowRect.width / 2f : -windowRect.width / 2f;
			float focal = (Screen.height / 2f) / Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
			desired = Mathf.Atan2(shift, focal) * Mathf.Rad2Deg;
		}
		cameraAngleOffset = Mathf.Lerp(cameraAngleOffset, desired, Mathf.Clamp01(Time.deltaTime * 5));
		if (Mathf.Abs(cameraAngleOffset) > 0.0001f) transform.rotation = transform.rotation * Quaternion.Euler(0, cameraAngleOffset, 0);
	}

	public virtual void ResetCameraAngleOffset() {
		cameraAngleOffset = 0;
	}

	/// <summary>
	/// The size of the view: the orthographic size, or for a perspective camera the half height
	/// seen at the target's distance.
	/// </summary>
	public virtual void SetViewSize(float viewSize) {
		Camera cam = GetComponent<Camera>();
		if (cam == null) return;
		if (cam.orthographic) cam.orthographicSize = viewSize;
		else if (target != null) {
			float distance = Vector3.Distance(transform.position, target.position);
			if (distance > 0) cam.fieldOfView = 2 * Mathf.Atan2(viewSize, distance) * Mathf.Rad2Deg;
		}
	}

	/// <summary>The object whose events start when the user zooms past the nearest limit.</summary>
	public virtual void SetOverflowMinEvent(GameObject _event) {
		overflowMinEvent = _event;
	}

	public virtual void SetOverflowMaxEvent(GameObject _event) {
		overflowMaxEvent = _event;
	}

	/// <summary>In VR a camera gets its VR field of view when it becomes current, else its own.</summary>
	public virtual void OnBeforeCameraChange(object[] @params) {
		kCameraControl newCamera = @params[1] as kCameraControl;
		if (newCamera == this && kGlobals.vr) originals.fieldOfView = vrFieldOfView;
		else originals.fieldOfView = permanentOriginals.fieldOfView;
	}

	/// <summary>params[0]: anaglyph on. The current camera gets or loses the stereo rig.</summary>
	public virtual void OnSetAnaglyph(object[] @params) {
		if (k.anaglyph == null || k.cameraManager == null || k.cameraManager.GetCurrentCamera() != this) return;
		k.anaglyph.AttachToCamera(this, (bool)@params[0]);
	}

	public virtual void OnDestroy() {
		if (unconstrainedTransform != null) Destroy(unconstrainedTransform.gameObject);
	}

	public override void Main() {}
}
