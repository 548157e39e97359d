using UnityEngine;

/// <summary>
/// Anaglyph 3D (k.anaglyph): while activated (kGlobals.anaglyph), the current camera gets two eye
/// cameras, eyeDistance apart and turned to its focal point, that render into two textures; the
/// camera's AnaglyphRenderCamera draws them through GetMaterial (red left, cyan right). Switching
/// raises OnSetAnaglyph({activated}). The CameraFader adds its own instance for its snapshot camera.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Cameras/Anaglyph")]
public class kAnaglyph : kAsset {
	public bool activated;
	public Shader anaglyphShader;

	protected Material material;
	protected bool lastActivated;
	protected AnaglyphCameraData cameraData;
	protected Camera leftEye;
	protected Camera rightEye;
	protected RenderTexture leftTexture;
	protected RenderTexture rightTexture;

	public virtual void Update() {
		if (k.anaglyph != this) return;
		// Switched either through kGlobals.anaglyph (settings) or through this field (inspector).
		if (kGlobals.anaglyph != lastActivated) activated = kGlobals.anaglyph;
		kGlobals.anaglyph = activated;
		if (activated != lastActivated) {
			lastActivated = activated;
			if (k.events != null) k.events.DoCustomEvent("OnSetAnaglyph", activated);
		}
		// The stereo rig follows the current camera through camera changes.
		kCameraControl current = k.cameraManager != null ? k.cameraManager.GetCurrentCamera() : null;
		if (activated && current != null && (cameraData == null || cameraData.camera != current)) AttachToCamera(current, true);
		else if (!activated && cameraData != null) AttachToCamera(cameraData.camera, false);
	}

	public virtual void LateUpdate() {
		if (cameraData == null || cameraData.camera == null || leftEye == null) return;
		Camera source = cameraData.camera.GetComponent<Camera>();
		float focalPointDistance = cameraData.camera.anaglyphSettings.focalPointDistance;
		PlaceEye(leftEye, source, -cameraData.eyeDistance / 2, focalPointDistance);
		PlaceEye(rightEye, source, cameraData.eyeDistance / 2, focalPointDistance);
	}

	protected virtual void PlaceEye(Camera eye, Camera source, float offset, float focalPointDistance) {
		eye.transform.localPosition = new Vector3(offset, 0, 0);
		eye.transform.localRotation = focalPointDistance > 0 ? Quaternion.LookRotation(new Vector3(-offset, 0, focalPointDistance)) : Quaternion.identity;
		if (source == null) return;
		eye.fieldOfView = source.fieldOfView;
		eye.nearClipPlane = source.nearClipPlane;
		eye.farClipPlane = source.farClipPlane;
		eye.cullingMask = source.cullingMask;
		eye.orthographic = source.orthographic;
		eye.orthographicSize = source.orthographicSize;
	}

	/// <summary>The material that puts the eye textures together.</summary>
	public virtual Material GetMaterial() {
		if (material == null) {
			material = new Material(anaglyphShader != null ? anaglyphShader : Shader.Find("Hidden/Anaglyph"));
			material.SetColor("_LeftColor", Color.red);
			material.SetColor("_RightColor", Color.cyan);
		}
		if (leftTexture != null) material.SetTexture("_LeftTex", leftTexture);
		if (rightTexture != null) material.SetTexture("_RightTex", rightTexture);
		return material;
	}

	/// <summary>Gives the camera the eye cameras (attach) or takes them away.</summary>
	public virtual void AttachToCamera(kCameraControl cameraControl, bool attach) {
		if (attach && cameraData != null && cameraData.camera == cameraControl) return;
		if (cameraData != null) Detach();
		if (!attach || cameraControl == null) return;
		cameraData = new AnaglyphCameraData(cameraControl);
		leftEye = CreateEye(cameraControl, "Anaglyph Left Eye");
		rightEye = CreateEye(cameraControl, "Anaglyph Right Eye");
		AnaglyphRenderCamera renderCamera = cameraControl.GetComponent<AnaglyphRenderCamera>();
		if (renderCamera == null) renderCamera = (AnaglyphRenderCamera)cameraControl.gameObject.AddComponent(typeof(AnaglyphRenderCamera));
		renderCamera.SetAnaglyphMaterial(GetMaterial());
		ResizeTextures(Screen.width, Screen.height);
		LateUpdate();
	}

	protected virtual Camera CreateEye(kCameraControl cameraControl, string eyeName) {
		GameObject eye = new GameObject(eyeName);
		eye.transform.parent = cameraControl.transform;
		eye.transform.localPosition = Vector3.zero;
		eye.transform.localRotation = Quaternion.identity;
		eye.layer = cameraControl.gameObject.layer;
		Camera eyeCamera = (Camera)eye.AddComponent(typeof(Camera));
		Camera source = cameraControl.GetComponent<Camera>();
		// The eyes render before their camera, which then draws their pictures.
		if (source != null) {
			eyeCamera.depth = source.depth - 1;
			eyeCamera.clearFlags = source.clearFlags;
			eyeCamera.backgroundColor = source.backgroundColor;
		}
		return eyeCamera;
	}

	protected virtual void Detach() {
		if (leftEye != null) Destroy(leftEye.gameObject);
		if (rightEye != null) Destroy(rightEye.gameObject);
		ReleaseTextures();
		leftEye = null;
		rightEye = null;
		cameraData = null;
	}

	protected virtual void ReleaseTextures() {
		if (leftTexture != null) { leftTexture.Release(); Destroy(leftTexture); }
		if (rightTexture != null) { rightTexture.Release(); Destroy(rightTexture); }
		leftTexture = null;
		rightTexture = null;
	}

	/// <summary>New eye textures of the screen's size.</summary>
	public virtual void ResizeTextures(int width, int height) {
		if (leftEye == null || width <= 0 || height <= 0) return;
		ReleaseTextures();
		leftTexture = new RenderTexture(width, height, 24, RenderTextureFormat.Default);
		rightTexture = new RenderTexture(width, height, 24, RenderTextureFormat.Default);
		leftEye.targetTexture = leftTexture;
		rightEye.targetTexture = rightTexture;
		GetMaterial();
	}

	public virtual void OnScreenResize(object[] @params) {
		ResizeTextures(Screen.width, Screen.height);
	}

	public virtual void OnDestroy() {
		if (cameraData != null) Detach();
	}
}
