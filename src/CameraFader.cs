/*
 * Draws a full-screen overlay whose alpha is eased between two values to fade from one camera view
 * to another. The overlay is a UI RawImage from the GUI layout when one is found, otherwise a
 * GUITexture on this object; the RawImage is written with twice the internal alpha. Setup picks
 * the cameras, method, speed and start/end alpha, DoFading starts the run, and Update advances
 * smoothTime until the target alpha is reached. A fade-out then turns into a fade-in through
 * DoFadingIn, and a finished fade-in ends in EndFading, each one notifying the camera manager. For
 * CameraView a clone of the source camera renders into a RenderTexture that the overlay shows, can
 * follow a live camera, and is destroyed at the end of a frame once the fade ends.
 */
#pragma warning disable 109
using UnityEngine;

[System.Serializable]
public class CameraFader : UnityEngine.MonoBehaviour {
	public FadingMethod method = FadingMethod.None;
	public FadingState state = FadingState.None;
	public float speed = 1;
	public bool followSourceCamera;
	/// <summary>
	/// When either flag is set, the temporary camera copies the chosen camera's pose and projection
	/// every frame of the fade; the source camera wins if both are set, and EndFading clears both.
	/// </summary>
	public bool followTargetCamera;
	/// <summary>
	/// When false, Update does not advance smoothTime and UpdateTransition pushes nothing, so
	/// progress only moves if other code writes smoothTime.
	/// </summary>
	public bool freeInterpolation = true;
	public bool useAnaglyph;

	/// <summary>
	/// Only this flag gates the interpolation step in Update; SetFading can pause or resume it
	/// without resetting progress.
	/// </summary>
	bool fading;
	/// <summary>
	/// doFading, endFading and setup are one-shot requests: Update handles them on its next run in
	/// that order and clears each one after its call.
	/// </summary>
	public bool doFading;
	public bool endFading;
	public bool setup;

	/// <summary>
	/// Used only to build the temporary camera's object name.
	/// </summary>
	public int index;
	public float fromAlpha;
	public float toAlpha;
	float currentAlpha;
	/// <summary>
	/// Progress of the current phase from 0 to 1; for example, at speed 2 and 60 fps it grows by
	/// about 0.033 per frame, so a phase lasts about half a second.
	/// </summary>
	public float smoothTime;

	UnityEngine.Texture2D solidFaderTexture;
	public kCameraControl sourceCamera;
	public kCameraControl targetCamera;
	kCameraControl temporaryCamera;
	/// <summary>
	/// Snapshot of the temporary camera's settings, compared against by IsTemporaryCameraStill and
	/// refreshed after each follow step.
	/// </summary>
	CameraOriginalsStruct temporaryCameraOriginals = new CameraOriginalsStruct();
	kCameraManager cameraManager;
	/// <summary>
	/// When set, receives the fade progress mapped onto the whole transition by UpdateTransition.
	/// </summary>
	TransitionStruct transition;

	/// <summary>
	/// Undefined means stillness is found by comparing against the snapshot; Active always counts
	/// as moving, and Passive always counts as still.
	/// </summary>
	CameraFaderRenderMode renderMode = CameraFaderRenderMode.Undefined;

	UnityEngine.UI.RawImage faderImage;
	GUIHierarchyLayoutDefault guiHierarchyLayoutDefault;

	public void Awake() {
		solidFaderTexture = (UnityEngine.Texture2D)Resources.Load(kConstants.CAMERA_FADER_SOLID_TEXTURE, typeof(UnityEngine.Texture2D));
		cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));

		// The GUITexture is ensured and hidden here because it is the fallback overlay and later
		// methods call it without adding it again.
		if (GetComponent<GUITexture>() == null) gameObject.AddComponent(typeof(GUITexture));
		GetComponent<GUITexture>().enabled = false;

		AlignToScreen();

		// When the layout supplies an image, every method prefers faderImage over the GUITexture.
		guiHierarchyLayoutDefault = (GUIHierarchyLayoutDefault)FindObjectOfType(typeof(GUIHierarchyLayoutDefault));
		if (guiHierarchyLayoutDefault != null) {
			faderImage = guiHierarchyLayoutDefault.GetFaderImage();
		}
	}
	public void Update() {
		if (doFading) {
			DoFading();
			doFading = false;
		}

		if (endFading) {
			EndFading();
			endFading = false;
		}

		if (setup) {
			Setup();
			setup = false;
		}

		// The smoothTime guard stops updates once a phase passes 1, and a speed of zero or less
		// freezes the fade entirely.
		if (fading && speed > 0 && smoothTime <= 1) {
			if (freeInterpolation) smoothTime += UnityEngine.Time.deltaTime * speed;
			// SmoothStep clamps and eases progress; for example, fromAlpha 0, toAlpha 1 and
			// smoothTime 0.25 give 0.25²·(3−2·0.25) = 0.15625.
			currentAlpha = UnityEngine.Mathf.Lerp(fromAlpha, toAlpha, UnityEngine.Mathf.SmoothStep(0, 1, smoothTime));

			if (faderImage != null) {
				UnityEngine.Color faderImageColor = faderImage.color;
				// Internal alpha 0.5 shows as 1 on the RawImage; DoFadingIn halves it again when
				// reading it back.
				faderImageColor.a = currentAlpha * 2;
				faderImage.color = faderImageColor;
			} else if (GetComponent<GUITexture>() != null) {
				UnityEngine.Color guiTextureColor = GetComponent<GUITexture>().color;
				guiTextureColor.a = currentAlpha;
				GetComponent<GUITexture>().color = guiTextureColor;
			}

			// Once smoothTime reaches 1, SmoothStep returns 1, so currentAlpha equals toAlpha and
			// this check passes. A fade-out then reverses into a fade-in, and a fade-in ends the
			// fade; with state None neither happens.
			if (UnityEngine.Mathf.Abs(currentAlpha - toAlpha) < 0.001f) {
				if (state == FadingState.FadingOut) {
					DoFadingIn();
				} else if (state == FadingState.FadingIn) {
					EndFading();
				}
			}

			// A new coroutine is started on every fading frame, so the temporary camera tracks the
			// followed camera frame by frame.
			if (followSourceCamera || followTargetCamera) StartCoroutine(UpdateTemporaryCamera());

			// The transition is updated after any phase switch above, so it sees the new state and
			// the reset smoothTime.
			UpdateTransition();
		}

		// Visibility follows alpha on every frame, even when no fade runs, so an overlay at alpha
		// 0 is switched off.
		if (faderImage != null) {
			if (faderImage.color.a > 0) {
				faderImage.enabled = true;
			} else {
				faderImage.enabled = false;
			}
		} else if (GetComponent<GUITexture>() != null) {
			if (GetComponent<GUITexture>().color.a > 0) {
				GetComponent<GUITexture>().enabled = true;
			} else {
				GetComponent<GUITexture>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Reversing starts from the alpha actually shown, halved for the RawImage, so the fade-in
	/// continues from the current picture without a jump. Progress restarts at 0, and the camera
	/// manager is told that the screen is fully covered.
	/// </summary>
	public void DoFadingIn() {
		state = FadingState.FadingIn;
		if (faderImage != null) {
			fromAlpha = faderImage.color.a / 2;
		} else if (GetComponent<GUITexture>() != null) {
			fromAlpha = GetComponent<GUITexture>().color.a;
		}
		toAlpha = 0;
		smoothTime = 0;
		if (cameraManager) cameraManager.OnFadedOut(this);
	}
	/// <summary>
	/// fromAlpha and toAlpha are left untouched, so Setup or SetAlpha must run first to choose the
	/// direction of the fade.
	/// </summary>
	public void DoFading() {
		if (faderImage != null) {
			faderImage.enabled = true;
		} else if (GetComponent<GUITexture>() != null) {
			GetComponent<GUITexture>().enabled = true;
		}
		smoothTime = 0;
		currentAlpha = fromAlpha;
		fading = true;
	}
	public void SetRenderMode(CameraFaderRenderMode _renderMode) {
		renderMode = _renderMode;
	}
	public void SetFading(bool enabled) {
		fading = enabled;
	}
	/// <summary>
	/// Hides the overlay at alpha 0, notifies the manager, stops the temporary camera's rendering
	/// at once and schedules its destruction.
	/// </summary>
	public void EndFading() {
		state = FadingState.None;
		fading = false;

		if (faderImage != null) {
			UnityEngine.Color faderImageColor = faderImage.color;
			faderImageColor.a = 0;
			faderImage.color = faderImageColor;

			faderImage.enabled = false;
		} else if (GetComponent<GUITexture>() != null) {
			UnityEngine.Color guiTextureColor = GetComponent<GUITexture>().color;
			guiTextureColor.a = 0;
			GetComponent<GUITexture>().color = guiTextureColor;

			GetComponent<GUITexture>().enabled = false;
		}

		if (cameraManager) cameraManager.OnFadedIn(this);
		if (temporaryCamera) {
			followSourceCamera = false;
			followTargetCamera = false;
			temporaryCamera.enabled = false;
			temporaryCamera.GetComponent<UnityEngine.Camera>().enabled = false;
		}
		StartCoroutine(DestroyTemporaryCamera());
	}
	/// <summary>
	/// Uses the inspector fields and does nothing without a target camera; without a source camera
	/// the target serves as both.
	/// </summary>
	public void Setup() {
		if (targetCamera) {
			if (sourceCamera) {
				Setup(sourceCamera, targetCamera, method, speed, state);
			} else {
				Setup(targetCamera, method, speed, state);
			}
		}
	}
	/// <summary>
	/// The overloads funnel into the five-argument form: a missing source becomes the target, a
	/// missing speed becomes targetCamera.fadingSpeed, and a missing state is derived from the
	/// method by SetState.
	/// </summary>
	public void Setup(kCameraControl targetCamera, FadingMethod method) {
		Setup(targetCamera, targetCamera, method);
	}
	public void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method) {
		Setup(sourceCamera, targetCamera, method, targetCamera.fadingSpeed);
	}
	public void Setup(kCameraControl targetCamera, FadingMethod method, float speed) {
		Setup(targetCamera, targetCamera, method, speed);
	}
	public void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method, float speed) {
		// SetState writes this.state, which is then passed on; with FadingMethod.None the previous
		// state is kept.
		SetState(method);
		Setup(sourceCamera, targetCamera, method, speed, state);
	}
	public void Setup(kCameraControl targetCamera, FadingMethod method, float speed, FadingState state) {
		Setup(targetCamera, targetCamera, method, speed, state);
	}
	/// <summary>
	/// Order matters: colours are set before alpha is zeroed, and SetTexture may create the
	/// temporary camera (CameraView) that SetupAnaglyph needs afterwards, so the anaglyph step must
	/// follow it.
	/// </summary>
	public void Setup(kCameraControl sourceCamera, kCameraControl targetCamera, FadingMethod method, float speed, FadingState state) {
		this.sourceCamera = sourceCamera;
		this.targetCamera = targetCamera;

		this.method = method;
		this.state = state;

		SetSpeed(speed);

		// FadingIn runs from 1 to 0, and FadingOut runs from 0 to ClampAlpha(1).
		SetAlpha(state);

		SetColor(method, sourceCamera);
		// The overlay stays invisible until Update writes currentAlpha, which needs a DoFading
		// call.
		if (faderImage != null) {
			UnityEngine.Color faderImageColor = faderImage.color;
			faderImageColor.a = 0;
			faderImage.color = faderImageColor;
		} else if (GetComponent<GUITexture>() != null) {
			UnityEngine.Color guiTextureColor = GetComponent<GUITexture>().color;
			guiTextureColor.a = 0;
			GetComponent<GUITexture>().color = guiTextureColor;
		}

		SetTexture(method, sourceCamera);

		// The layer comes from the camera manager; SetLayer ignores -1.
		SetLayer(k.cameraManager.GetFirstUnrenderedLayer());

		AlignToScreen();

		SetupAnaglyph();

		SetActive(true);
	}
	public void SetupAnaglyph() {
		// Acts only when a temporary camera exists, that is after a CameraView setup; each call
		// adds another kAnaglyph component to this object.
		if (k.anaglyph.activated && temporaryCamera && useAnaglyph) {
			kAnaglyph cameraFaderAnaglyph = (kAnaglyph)gameObject.AddComponent(typeof(kAnaglyph));
			cameraFaderAnaglyph.activated = true;
			cameraFaderAnaglyph.AttachToCamera(temporaryCamera, true);
			cameraFaderAnaglyph.ResizeTextures(UnityEngine.Screen.width, UnityEngine.Screen.height);
		}
	}
	/// <summary>
	/// Only toCamera, method and speed are taken from the struct, so the state comes from SetState.
	/// </summary>
	public void Setup(FadingStruct _fadingStruct) {
		Setup(_fadingStruct.toCamera, _fadingStruct.method, _fadingStruct.speed);
	}
	public void SetTransition(TransitionStruct _transition) {
		transition = _transition;
	}
	/// <summary>
	/// CameraView passes progress through unchanged. SolidColor and Texture have two phases, so
	/// fade-out maps 0..1 onto 0..0.5 and fade-in onto 0.5..1; for example, fade-in at smoothTime
	/// 0.4 gives 0.7.
	/// </summary>
	public void UpdateTransition() {
		if (transition != null && freeInterpolation) {
			if (method == FadingMethod.CameraView)
				transition.smoothTime = smoothTime;

			if (method == FadingMethod.SolidColor || method == FadingMethod.Texture) {
				float smoothTime = 0f;
				if (state == FadingState.FadingOut)
					smoothTime = this.smoothTime * 0.5f;
				else if (state == FadingState.FadingIn)
					smoothTime = (0.5f + this.smoothTime * 0.5f);
				transition.smoothTime = smoothTime;
			}
		}

		// Fog is copied every call so the clone matches the source camera's current fog.
		if (temporaryCamera != null && sourceCamera != null)
			temporaryCamera.fogSettings = sourceCamera.fogSettings;
	}
	public void SetState(FadingMethod method) {
		if (method == FadingMethod.SolidColor || method == FadingMethod.Texture)
			state = FadingState.FadingOut;
		else if (method == FadingMethod.CameraView)
			state = FadingState.FadingIn;
	}
	public void SetActive(bool _active) {
		gameObject.SetActive(_active);
	}
	/// <summary>
	/// A negative layer, such as -1, leaves the current layer unchanged.
	/// </summary>
	public void SetLayer(int layer) {
		if (layer > -1)
			gameObject.layer = layer;
	}
	/// <summary>
	/// Only red, green and blue are replaced; the overlay's alpha is kept.
	/// </summary>
	public void SetColor(UnityEngine.Color color) {
		if (faderImage != null) {
			UnityEngine.Color faderImageColor = faderImage.color;
			faderImageColor.r = color.r;
			faderImage.color = faderImageColor;
			faderImageColor = faderImage.color;
			faderImageColor.g = color.g;
			faderImage.color = faderImageColor;
			faderImageColor = faderImage.color;
			faderImageColor.b = color.b;
			faderImage.color = faderImageColor;
		} else if (GetComponent<GUITexture>() != null) {
			UnityEngine.Color guiTextureColor = GetComponent<GUITexture>().color;
			guiTextureColor.r = color.r;
			GetComponent<GUITexture>().color = guiTextureColor;
			guiTextureColor = GetComponent<GUITexture>().color;
			guiTextureColor.g = color.g;
			GetComponent<GUITexture>().color = guiTextureColor;
			guiTextureColor = GetComponent<GUITexture>().color;
			guiTextureColor.b = color.b;
			GetComponent<GUITexture>().color = guiTextureColor;
		}
	}
	public void SetColor(FadingMethod method) {
		SetColor(method, null);
	}
	/// <summary>
	/// Texture and CameraView tint the overlay white on the RawImage and mid-grey on the
	/// GUITexture; SolidColor uses the source camera's fadingColor, or black when there is no
	/// source camera.
	/// </summary>
	public void SetColor(FadingMethod method, kCameraControl sourceCamera) {
		if (method == FadingMethod.Texture) {
			if (faderImage != null) {
				SetColor(new UnityEngine.Color(1, 1, 1));
			} else {
				SetColor(new UnityEngine.Color(0.5f, 0.5f, 0.5f));
			}
		} else if (method == FadingMethod.SolidColor) {
			if (sourceCamera)
				SetColor(sourceCamera.fadingColor);
			else
				SetColor(UnityEngine.Color.black);
		} else if (method == FadingMethod.CameraView) {
			if (faderImage != null) {
				SetColor(new UnityEngine.Color(1, 1, 1));
			} else {
				SetColor(new UnityEngine.Color(0.5f, 0.5f, 0.5f));
			}
		}
	}
	public void SetSpeed(float _speed) {
		speed = _speed;
	}
	/// <summary>
	/// The value is clamped to 0..CAMERA_FADER_MAX_ALPHA before it is written, and doubled for the
	/// RawImage.
	/// </summary>
	public void SetAlpha(float alpha) {
		if (faderImage != null) {
			alpha = ClampAlpha(alpha);
			UnityEngine.Color faderImageColor = faderImage.color;
			faderImageColor.a = alpha * 2;
			faderImage.color = faderImageColor;
		} else if (GetComponent<GUITexture>() != null) {
			alpha = ClampAlpha(alpha);
			UnityEngine.Color guiTextureColor = GetComponent<GUITexture>().color;
			guiTextureColor.a = alpha;
			GetComponent<GUITexture>().color = guiTextureColor;
		}
	}
	public float ClampAlpha(float alpha) {
		return UnityEngine.Mathf.Clamp(alpha, 0, kConstants.CAMERA_FADER_MAX_ALPHA);
	}
	public void SetAlpha(FadingState state) {
		if (state == FadingState.FadingIn)
			SetAlpha(state, 1f);
		else if (state == FadingState.FadingOut)
			SetAlpha(state, 0);
	}
	/// <summary>
	/// Only fromAlpha and toAlpha are set, not the shown alpha. FadingOut aims at ClampAlpha(1), so
	/// a maximum below 1 caps the fade, and other states change nothing.
	/// </summary>
	public void SetAlpha(FadingState state, float alpha) {
		if (state == FadingState.FadingIn) {
			fromAlpha = ClampAlpha(alpha);
			toAlpha = 0;
		} else if (state == FadingState.FadingOut) {
			fromAlpha = ClampAlpha(alpha);
			toAlpha = ClampAlpha(1);
		}
	}
	/// <summary>
	/// The RawImage accepts null and then shows plain colour; the GUITexture ignores null and keeps
	/// its previous texture.
	/// </summary>
	public void SetTexture(UnityEngine.Texture texture) {
		if (faderImage != null)
			faderImage.texture = texture;
		else if (GetComponent<GUITexture>() != null && texture != null)
			GetComponent<GUITexture>().texture = texture;
	}
	public void SetTexture(FadingMethod method) {
		SetTexture(method, null);
	}
	/// <summary>
	/// Texture falls back from fadingTexture to backgroundTexture and then to a solid-colour setup;
	/// CameraView without a source camera changes nothing.
	/// </summary>
	public void SetTexture(FadingMethod method, kCameraControl sourceCamera) {
		if (method == FadingMethod.SolidColor) {
			if (faderImage != null) {
				SetTexture(null);
				SetColor(method, sourceCamera);
			} else {
				SetTexture(solidFaderTexture);
			}
		} else if (method == FadingMethod.Texture) {
			if (sourceCamera && sourceCamera.fadingTexture)
				SetTexture(sourceCamera.fadingTexture);
			else if (sourceCamera && sourceCamera.backgroundTexture)
				SetTexture(sourceCamera.backgroundTexture);
			else {
				SetColor(FadingMethod.SolidColor, sourceCamera);
				SetTexture(FadingMethod.SolidColor, sourceCamera);
			}
		} else if (method == FadingMethod.CameraView && sourceCamera)
			SetTexture(GetRenderTexture(sourceCamera));
	}

	public void OnDestroy() {}

	public bool IsFading() {
		return fading;
	}
	/// <summary>
	/// The camera is captured before the yield. GetRenderTexture starts this coroutine and then
	/// assigns a new clone, so the captured old camera is the one destroyed at the end of the
	/// frame.
	/// </summary>
	public System.Collections.IEnumerator DestroyTemporaryCamera() {
		if (temporaryCamera) {
			kCameraControl cameraToDestroy = temporaryCamera;
			yield return new UnityEngine.WaitForEndOfFrame();
			cameraToDestroy.GetComponent<UnityEngine.Camera>().enabled = false;
			cameraToDestroy.enabled = false;
			followSourceCamera = false;
			followTargetCamera = false;
			// The manager releases the target texture before the object is deactivated and
			// destroyed.
			k.cameraManager.DestroyTargetTexture(cameraToDestroy);
			cameraToDestroy.gameObject.SetActive(false);
			if (true)
				UnityEngine.Object.Destroy(cameraToDestroy.gameObject);
		}
	}
	/// <summary>
	/// The previous clone is scheduled for destruction, then the source camera is cloned and
	/// stripped, frozen at the source pose and made to render into a screen-sized texture that the
	/// caller uses as the overlay.
	/// </summary>
	public UnityEngine.RenderTexture GetRenderTexture(kCameraControl sourceCamera) {
		StartCoroutine(DestroyTemporaryCamera());

		// The loader camera forces Active mode, so its clone is never treated as still and keeps
		// rendering.
		if (sourceCamera.name == kConstants.LOADER_CAMERA_OBJECT) SetRenderMode(CameraFaderRenderMode.Active);

		temporaryCamera = (kCameraControl)UnityEngine.Object.Instantiate(sourceCamera);
		temporaryCamera.ResetCameraAngleOffset();
		UnityEngine.Component[] trans = temporaryCamera.GetComponentsInChildren(typeof(UnityEngine.Transform));
		// Every transform except the clone's root is destroyed, removing all child objects copied
		// from the source camera.
		for (int i = 0, l = trans.Length; i < l; i++) if ((UnityEngine.Transform)trans[i] != temporaryCamera.transform) UnityEngine.Object.Destroy(((UnityEngine.Transform)trans[i]).gameObject);
		if (temporaryCamera.gameObject.GetComponent(typeof(kCameraAnimated))) ((kCameraAnimated)(temporaryCamera.gameObject.GetComponent(typeof(kCameraAnimated)))).looksAtTargetInPlayMode = false;
		if (temporaryCamera.gameObject.GetComponent(typeof(kCameraFixed))) ((kCameraFixed)(temporaryCamera.gameObject.GetComponent(typeof(kCameraFixed)))).looksAtTargetInPlayMode = false;
		temporaryCamera.looksAtTargetInEditorMode = false;
		// For example, index 2 and a source named Intro give the prefix followed by " #2 (Intro)".
		temporaryCamera.name = kConstants.FADER_CAMERA_OBJ + " #" + index + " (" + sourceCamera.name + ")";

		UpdateTemporaryCameraOriginals();

		temporaryCamera.transform.parent = k.temporary.GetObject().transform;
		temporaryCamera.transform.position = sourceCamera.transform.position;
		temporaryCamera.transform.rotation = sourceCamera.transform.rotation;
		temporaryCamera.freezed = true;

		temporaryCamera.enabled = true;
		temporaryCamera.GetComponent<UnityEngine.Camera>().enabled = true;
		temporaryCamera.SetFading(true);
		temporaryCamera.SetClearAlpha(true);
		UnityEngine.RenderTexture temporaryCameraRenderTexture = new UnityEngine.RenderTexture(UnityEngine.Screen.width, UnityEngine.Screen.height, 24, UnityEngine.RenderTextureFormat.Default);
		// QualitySettings reports 0 when antialiasing is off, but a RenderTexture needs at least 1
		// sample.
		temporaryCameraRenderTexture.antiAliasing = UnityEngine.Mathf.Max(1, UnityEngine.QualitySettings.antiAliasing);
		if (temporaryCameraRenderTexture) {
			temporaryCamera.GetComponent<UnityEngine.Camera>().targetTexture = temporaryCameraRenderTexture;
			return temporaryCameraRenderTexture;
		} else
			return null;
	}
	/// <summary>
	/// Requires a temporary camera to exist. In Undefined mode, any difference from the snapshot in
	/// pose, field of view, orthographic size, culling mask, shadow distance or anaglyph settings
	/// counts as movement.
	/// </summary>
	public bool IsTemporaryCameraStill() {
		bool isTemporaryCameraStill = false;
		switch (renderMode) {
			case CameraFaderRenderMode.Undefined:
				if (temporaryCamera.transform.position != temporaryCameraOriginals.cameraTransform.position)
					isTemporaryCameraStill = false;
				else if (temporaryCamera.transform.rotation != temporaryCameraOriginals.cameraTransform.rotation)
					isTemporaryCameraStill = false;
				else if (temporaryCamera.GetComponent<UnityEngine.Camera>().fieldOfView != temporaryCameraOriginals.fieldOfView)
					isTemporaryCameraStill = false;
				else if (temporaryCamera.GetComponent<UnityEngine.Camera>().orthographicSize != temporaryCameraOriginals.orthographicSize)
					isTemporaryCameraStill = false;
				else if (temporaryCamera.GetComponent<UnityEngine.Camera>().cullingMask != temporaryCameraOriginals.cullingMask)
					isTemporaryCameraStill = false;
				else if (temporaryCamera.shadowDistance != temporaryCameraOriginals.shadowDistance)
					isTemporaryCameraStill = false;
				else if (temporaryCamera.anaglyphSettings.eyeDistance != temporaryCameraOriginals.eyeDistance)
					isTemporaryCameraStill = false;
				else if (temporaryCamera.anaglyphSettings.focalPointDistance != temporaryCameraOriginals.focalPointDistance)
					isTemporaryCameraStill = false;
				else
					isTemporaryCameraStill = true;
				break;
			case CameraFaderRenderMode.Active:
				isTemporaryCameraStill = false;
				break;
			case CameraFaderRenderMode.Passive:
				isTemporaryCameraStill = true;
				break;
		}

		return isTemporaryCameraStill;
	}
	public void UpdateTemporaryCameraOriginals() {
		temporaryCameraOriginals.SetCameraTransform(temporaryCamera.transform);
		// The target transform is stored only when the camera has a target.
		if (temporaryCamera.target) temporaryCameraOriginals.SetTargetTransform(temporaryCamera.target.transform);
		temporaryCameraOriginals.fieldOfView = temporaryCamera.GetComponent<UnityEngine.Camera>().fieldOfView;
		temporaryCameraOriginals.orthographicSize = temporaryCamera.GetComponent<UnityEngine.Camera>().orthographicSize;
		temporaryCameraOriginals.cullingMask = temporaryCamera.GetComponent<UnityEngine.Camera>().cullingMask;
		temporaryCameraOriginals.shadowDistance = temporaryCamera.shadowDistance;
		temporaryCameraOriginals.eyeDistance = temporaryCamera.anaglyphSettings.eyeDistance;
		temporaryCameraOriginals.focalPointDistance = temporaryCamera.anaglyphSettings.focalPointDistance;
	}
	/// <summary>
	/// Copies the followed camera onto the clone, then compares it with the snapshot taken on the
	/// previous frame. A still clone that is rendering is switched off at the end of the frame when
	/// the manager asks for an FPS tweak, keeping its last image in the texture; a disabled clone
	/// that moves is switched back on.
	/// </summary>
	public System.Collections.IEnumerator UpdateTemporaryCamera() {
		kCameraControl followedCamera = null;
		if (followSourceCamera)
			followedCamera = sourceCamera;
		else if (followTargetCamera)
			followedCamera = targetCamera;

		if (temporaryCamera && followedCamera) {
			temporaryCamera.transform.position = followedCamera.transform.position;
			temporaryCamera.transform.rotation = followedCamera.transform.rotation;
			temporaryCamera.GetComponent<UnityEngine.Camera>().fieldOfView = followedCamera.GetComponent<UnityEngine.Camera>().fieldOfView;
			temporaryCamera.GetComponent<UnityEngine.Camera>().orthographicSize = followedCamera.GetComponent<UnityEngine.Camera>().orthographicSize;
			temporaryCamera.GetComponent<UnityEngine.Camera>().nearClipPlane = followedCamera.GetComponent<UnityEngine.Camera>().nearClipPlane;
			temporaryCamera.GetComponent<UnityEngine.Camera>().farClipPlane = followedCamera.GetComponent<UnityEngine.Camera>().farClipPlane;

			//performance override
			if (temporaryCamera.enabled && IsTemporaryCameraStill() && k.cameraManager.IsFPSTweakNeeded()) {
				yield return new UnityEngine.WaitForEndOfFrame();
				temporaryCamera.enabled = false;
				temporaryCamera.GetComponent<UnityEngine.Camera>().enabled = false;
			} else {
				if (!temporaryCamera.enabled && !IsTemporaryCameraStill()) {
					temporaryCamera.enabled = true;
					temporaryCamera.GetComponent<UnityEngine.Camera>().enabled = true;
				}
			}

			// Refreshing the snapshot means the next call only detects changes made since this
			// frame; after the yield above, it runs at the end of the frame.
			UpdateTemporaryCameraOriginals();
		}
	}
	public kCameraControl GetTemporaryCamera() {
		return temporaryCamera;
	}
	/// <summary>
	/// Does nothing for the RawImage. For the GUITexture, it centres a full-screen inset on the
	/// viewport midpoint; for example, 1920×1080 gives an inset of −960, −540, 1920, 1080 at depth
	/// CAMERA_FADER_DEPTH + zOffset.
	/// </summary>
	public void AlignToScreen(float zOffset) {
		if (faderImage != null) return;

		if (GetComponent<GUITexture>() != null) {
			UnityEngine.Rect pixelInset = GetComponent<GUITexture>().pixelInset;
			pixelInset.x = -UnityEngine.Screen.width / 2f;
			GetComponent<GUITexture>().pixelInset = pixelInset;
			pixelInset = GetComponent<GUITexture>().pixelInset;
			pixelInset.y = -UnityEngine.Screen.height / 2f;
			GetComponent<GUITexture>().pixelInset = pixelInset;
			pixelInset = GetComponent<GUITexture>().pixelInset;
			pixelInset.width = UnityEngine.Screen.width;
			GetComponent<GUITexture>().pixelInset = pixelInset;
			pixelInset = GetComponent<GUITexture>().pixelInset;
			pixelInset.height = UnityEngine.Screen.height;
			GetComponent<GUITexture>().pixelInset = pixelInset;

			UnityEngine.Vector3 guiTexturePos = GetComponent<GUITexture>().transform.position;
			guiTexturePos.x = 0.5f;
			GetComponent<GUITexture>().transform.position = guiTexturePos;
			guiTexturePos = GetComponent<GUITexture>().transform.position;
			guiTexturePos.y = 0.5f;
			GetComponent<GUITexture>().transform.position = guiTexturePos;
			guiTexturePos = GetComponent<GUITexture>().transform.localPosition;
			guiTexturePos.z = kConstants.CAMERA_FADER_DEPTH + zOffset;
			GetComponent<GUITexture>().transform.localPosition = guiTexturePos;
		}
	}
	public void AlignToScreen() {
		AlignToScreen(0);
	}
	public void OnScreenResize(params object[] @params) {
		// Subtracting the base depth recovers the current offset, so re-aligning after a resize
		// keeps the overlay at the same depth; a GUITexture must be present.
		AlignToScreen(GetComponent<GUITexture>().transform.localPosition.z - kConstants.CAMERA_FADER_DEPTH);
	}

	public void OnReady() {
		AlignToScreen(GetComponent<GUITexture>().transform.localPosition.z - kConstants.CAMERA_FADER_DEPTH);
	}
}
