using UnityEngine;

/// <summary>
/// The scene's cameras (k.cameraManager): which one is current, and the change to another one.
/// A change raises OnBeforeCameraChange({old, new}), runs the new camera's fade through the
/// CameraFader (solid colour or picture: out, switch, in; camera view: a snapshot of the old view
/// fades away over the new one) or flies the new camera from the old view, moves the labels to
/// the new camera, and ends with OnCameraChanged({old, new, CameraChangeMethod, FlyingStruct,
/// FadingStruct}). The transition in progress is GetCurrentTransition (null between changes).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Cameras/CameraManager")]
public class kCameraManager : kAsset {
	/// <summary>The managed cameras; empty: every kCameraControl of the scene at Awake.</summary>
	public kCameraControl[] cameras = new kCameraControl[0];

	protected kCameraControl currentCamera;
	protected TransitionStruct currentTransition;
	protected FlyingStruct currentFlying;
	protected bool switched;
	protected CameraFader fader;
	protected float flyingTime;
	protected float flyingToFieldOfView;

	public virtual void Awake() {
		CollectCameras();
	}

	/// <summary>Scenes built in code may add their cameras after this manager woke: Start looks again.</summary>
	protected virtual void CollectCameras() {
		if (cameras.Length == 0) cameras = (kCameraControl[])FindObjectsOfType<kCameraControl>();
		// The first camera that renders is the current one; the others are switched off in Start.
		for (int i = 0; i < cameras.Length && currentCamera == null; i++) {
			Camera cam = cameras[i] != null ? cameras[i].GetComponent<Camera>() : null;
			if (cam != null && cam.enabled && cameras[i].enabled && cameras[i].gameObject.activeInHierarchy) currentCamera = cameras[i];
		}
		if (currentCamera == null && cameras.Length > 0) currentCamera = cameras[0];
	}

	public virtual void Start() {
		if (currentCamera == null) CollectCameras();
		for (int i = 0; i < cameras.Length; i++) {
			if (cameras[i] != null) SetCameraActive(cameras[i], cameras[i] == currentCamera);
		}
		ApplyCameraSettings();
		StartCoroutine(ActivateFirstCameraTexts());
	}

	/// <summary>
	/// The first camera's labels and lines show as after a change to it: once the start-up (kService) has
	/// ended, a frame later, when the uGUI layout has made the labels' interface objects.
	/// </summary>
	protected virtual System.Collections.IEnumerator ActivateFirstCameraTexts() {
		while (!kGlobals.sceneStarted) yield return null;
		yield return null;
		if (k.textManager == null) yield break;
		k.textManager.ActivateTexts();
		k.textManager.ActivateLines();
	}

	public virtual void Update() {
		ApplyCameraSettings();
		if (currentTransition == null) return;
		if (currentFlying != null) UpdateFlying();
		// A fade whose progress ran past its end without landing on its target alpha is ended here.
		if (fader != null && fader.IsFading() && fader.smoothTime > 1) {
			if (fader.state == FadingState.FadingOut) fader.DoFadingIn();
			else fader.EndFading();
		}
		if (currentFlying == null && (fader == null || !fader.IsFading())) EndChange();
	}

	public virtual kCameraControl GetCurrentCamera() {
		return currentCamera;
	}

	public virtual TransitionStruct GetCurrentTransition() {
		return currentTransition;
	}

	/// <summary>True while a camera change fades.</summary>
	public virtual bool IsFading() {
		return currentTransition != null && fader != null && fader.IsFading();
	}

	/// <summary>On a lower performance level, the fader stops rendering a snapshot that does not move.</summary>
	public virtual bool IsFPSTweakNeeded() {
		return kGlobals.performanceLevel != PerformanceLevel.High;
	}

	/// <summary>The lowest layer that none of the cameras renders, or -1.</summary>
	public virtual int GetFirstUnrenderedLayer() {
		for (int layer = 0; layer < 32; layer++) {
			bool rendered = false;
			for (int i = 0; i < cameras.Length && !rendered; i++) {
				if (cameras[i] != null && cameras[i].GetComponent<Camera>() != null && IsLayerOnLayerMask(layer, cameras[i].GetComponent<Camera>().cullingMask)) rendered = true;
			}
			if (!rendered) return layer;
		}
		return -1;
	}

	public virtual bool IsLayerOnLayerMask(int layer, int layerMask) {
		return (layerMask & (1 << layer)) != 0;
	}

	public virtual void DestroyTargetTexture(kCameraControl cameraControl) {
		Camera cam = cameraControl != null ? cameraControl.GetComponent<Camera>() : null;
		if (cam == null || cam.targetTexture == null) return;
		RenderTexture texture = cam.targetTexture;
		cam.targetTexture = null;
		texture.Release();
		Destroy(texture);
	}

	/// <summary>A change to the camera, with its own fading method and speed.</summary>
	public virtual bool ChangeCamera(kCameraControl toCamera) {
		return ChangeCamera(toCamera, TransitionType.Switch);
	}

	/// <summary>
	/// Switch: the new camera's fade (or none). Match: the new camera flies from the old view to
	/// its own. FadingMatch, TransformedFadingMatch: it flies while the old view fades away.
	/// No change starts while another runs.
	/// </summary>
	public virtual bool ChangeCamera(kCameraControl toCamera, TransitionType transitionType) {
		if (toCamera == null || toCamera == currentCamera || currentTransition != null) return false;
		kCameraControl fromCamera = currentCamera;
		// Animated cameras are only switched to: their view is their animation's.
		if (toCamera.HasFlag(CameraFlag.SwitchOnly) && transitionType != TransitionType.LayerMaskChange) transitionType = TransitionType.Switch;

		FadingStruct fading = new FadingStruct();
		fading.toCamera = toCamera;
		fading.method = toCamera.fadingMethod;
		fading.speed = toCamera.fadingSpeed;
		if (transitionType == TransitionType.Match) fading.method = FadingMethod.None;
		else if (transitionType == TransitionType.FadingMatch || transitionType == TransitionType.TransformedFadingMatch) fading.method = FadingMethod.CameraView;

		currentTransition = new TransitionStruct();
		currentTransition.fromCamera = fromCamera;
		currentTransition.toCamera = toCamera;
		currentTransition.transitionType = transitionType;
		currentTransition.fadingStruct = fading;
		currentTransition.layerMask = toCamera.GetComponent<Camera>() != null ? toCamera.GetComponent<Camera>().cullingMask : -1;
		currentTransition.smoothTime = 0;
		currentFlying = null;
		switched = false;

		if (k.events != null) k.events.DoCustomEvent("OnBeforeCameraChange", fromCamera, toCamera);
		if (!toCamera.customChange && toCamera.resetOnChange) toCamera.ResetCamera();

		FlyingStruct flying = null;
		if (transitionType != TransitionType.Switch && transitionType != TransitionType.LayerMaskChange && fromCamera != null) {
			flying = new FlyingStruct();
			flying.toCamera = toCamera;
			flying.interpolation = toCamera.flyingInterpolation;
			flying.method = toCamera.flyingMethod;
			flying.speed = toCamera.flyingSpeed;
			flying.fromPosition = fromCamera.transform.position;
			flying.fromRotation = fromCamera.transform.rotation;
			flying.fromFieldOfView = fromCamera.GetComponent<Camera>() != null ? fromCamera.GetComponent<Camera>().fieldOfView : 60;
		}
		currentTransition.flyingStruct = flying;

		if (k.textManager != null && fromCamera != null) {
			k.textManager.UpdateTextTransitions(fromCamera, toCamera, GetChangeMethod(currentTransition), flying, fading);
			k.textManager.DeactivateTexts();
		}

		if (fromCamera != null) fromCamera.SetFading(fading.method != FadingMethod.None);
		toCamera.SetFading(fading.method != FadingMethod.None);

		if (fading.method == FadingMethod.None || fromCamera == null) {
			SwitchCamera();
		} else {
			CameraFader cameraFader = GetFader();
			if (fading.method == FadingMethod.CameraView) cameraFader.Setup(fromCamera, toCamera, fading.method, fading.speed);
			else cameraFader.Setup(fading);
			cameraFader.SetTransition(currentTransition);
			cameraFader.DoFading();
			// A snapshot of the old view now covers the screen, so the new camera takes over at once.
			if (fading.method == FadingMethod.CameraView) SwitchCamera();
		}

		if (flying != null) {
			currentFlying = flying;
			flyingTime = 0;
			flyingToFieldOfView = toCamera.GetComponent<Camera>() != null ? toCamera.GetComponent<Camera>().fieldOfView : 60;
			toCamera.SetFlying(true);
			toCamera.transform.position = flying.fromPosition;
			toCamera.transform.rotation = flying.fromRotation;
		}
		if (currentFlying == null && (fader == null || !fader.IsFading())) EndChange();
		return true;
	}

	/// <summary>The fader reached the middle of a solid colour or picture fade: the cameras switch.</summary>
	public virtual void OnFadedOut(CameraFader cameraFader) {
		if (currentTransition != null && !switched) SwitchCamera();
	}

	/// <summary>The fade has ended; the change ends when no flight runs either.</summary>
	public virtual void OnFadedIn(CameraFader cameraFader) {
		if (currentTransition == null) return;
		if (!switched) SwitchCamera();
		if (currentFlying == null) EndChange();
	}

	protected virtual void UpdateFlying() {
		kCameraControl toCamera = currentFlying.toCamera;
		Vector3 toPosition = toCamera.GetUpdatedOriginalPosition();
		Quaternion toRotation = toCamera.GetUpdatedOriginalRotation();
		float distance = Vector3.Distance(currentFlying.fromPosition, toPosition);
		flyingTime += currentFlying.speed > 0 && distance > 0.001f ? Time.deltaTime * currentFlying.speed / distance : 1;
		float t = Mathf.Clamp01(flyingTime);
		// A fading flight leaves the progress to the fader.
		if (currentTransition.fadingStruct.method == FadingMethod.None) currentTransition.smoothTime = t;

		toCamera.transform.position = Vector3.Lerp(currentFlying.fromPosition, toPosition, t);
		if (currentFlying.method == FlyingMethod.LookAtTarget && toCamera.target != null && t < 1) toCamera.transform.LookAt(toCamera.target, Vector3.up);
		else toCamera.transform.rotation = Quaternion.Slerp(currentFlying.fromRotation, toRotation, t);
		Camera cam = toCamera.GetComponent<Camera>();
		if (cam != null && !cam.orthographic) cam.fieldOfView = Mathf.Lerp(currentFlying.fromFieldOfView, flyingToFieldOfView, t);

		if (t >= 1) {
			toCamera.SetFlying(false);
			toCamera.ResetCamera();
			currentFlying = null;
		}
	}

	/// <summary>The new camera takes over: it renders, the old one stops, the labels follow.</summary>
	protected virtual void SwitchCamera() {
		kCameraControl fromCamera = currentTransition.fromCamera;
		kCameraControl toCamera = currentTransition.toCamera;
		if (fromCamera != null && fromCamera != toCamera) SetCameraActive(fromCamera, false);
		SetCameraActive(toCamera, true);
		currentCamera = toCamera;
		switched = true;
		ApplyCameraSettings();
		if (k.textManager != null) {
			bool immediately = currentTransition.transitionType == TransitionType.LayerMaskChange;
			k.textManager.ActivateTexts(toCamera, immediately);
			k.textManager.ActivateLines(toCamera);
			k.textManager.DeactivateObjects();
			k.textManager.ActivateObjects(toCamera);
		}
	}

	protected virtual void EndChange() {
		TransitionStruct transition = currentTransition;
		if (transition == null) return;
		if (!switched) SwitchCamera();
		currentTransition = null;
		currentFlying = null;
		if (transition.fromCamera != null) transition.fromCamera.SetFading(false);
		transition.toCamera.SetFading(false);
		if (k.events != null) k.events.DoCustomEvent("OnCameraChanged", transition.fromCamera, transition.toCamera, GetChangeMethod(transition), transition.flyingStruct, transition.fadingStruct);
	}

	protected virtual CameraChangeMethod GetChangeMethod(TransitionStruct transition) {
		if (transition.flyingStruct != null) return CameraChangeMethod.Flying;
		if (transition.fadingStruct != null && transition.fadingStruct.method != FadingMethod.None) return CameraChangeMethod.Fading;
		return CameraChangeMethod.Switch;
	}

	protected virtual void SetCameraActive(kCameraControl cameraControl, bool active) {
		cameraControl.enabled = active;
		if (cameraControl.GetComponent<Camera>() != null) cameraControl.GetComponent<Camera>().enabled = active;
	}

	/// <summary>The current camera's own fog, unless the scene keeps one fog for all.</summary>
	protected virtual void ApplyCameraSettings() {
		if (currentCamera == null || !kGlobals.useLocalFogSettings) return;
		RenderSettings.fog = currentCamera.fogSettings.fog;
		RenderSettings.fogColor = currentCamera.fogSettings.fogColor;
		RenderSettings.fogDensity = currentCamera.fogSettings.fogDensity;
	}

	/// <summary>The scene's CameraFader, or a new one on its own object.</summary>
	protected virtual CameraFader GetFader() {
		if (fader == null) fader = (CameraFader)FindObjectOfType(typeof(CameraFader));
		if (fader == null) fader = (CameraFader)new GameObject("Camera Fader").AddComponent(typeof(CameraFader));
		return fader;
	}
}
