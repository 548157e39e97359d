using UnityEngine;

/// <summary>
/// The contrast filter (k.contrast): its value between minimum and maximum, the material that
/// AnaglyphRenderCamera applies to the current camera's picture while kGlobals.contrastVisible is
/// on (the dbinit's "controls/contrast", or the inspector's visible), and, on the OnGUI path, the contrast bar at a side of the screen (top: maximum) that sets it.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Cameras/Contrast")]
public class kContrast : kAsset {
	public float contrast = 0.5f;
	public float minimum = 0.4f;
	public float maximum = 0.6f;
	public HorizontalAlign align = HorizontalAlign.Left;
	public Shader contrastShader;
	public bool visible = true;

	protected Material material;
	protected float lastContrast;
	protected Rect barRect = kConstants.NULLRECT;
	protected bool dragging;
	protected bool lastVisible = true;
	protected bool dataRead;

	public virtual void Awake() {
		minimum = kGlobals.contrastMin;
		maximum = kGlobals.contrastMax;
		SetContrast(kGlobals.contrast);
	}

	public virtual void Update() {
		// Values set in kGlobals (dbinit, settings) are followed.
		if (kGlobals.contrastMin != minimum || kGlobals.contrastMax != maximum) {
			minimum = kGlobals.contrastMin;
			maximum = kGlobals.contrastMax;
			SetContrast(contrast);
		}
		// Set either through kGlobals.contrast or through this field (inspector).
		if (kGlobals.contrast != lastContrast) SetContrast(kGlobals.contrast);
		else if (contrast != lastContrast) SetContrast(contrast);
		// Switched either through kGlobals.contrastVisible (the dbinit's "controls/contrast") or through this field (inspector).
		if (!dataRead && kData.dbinit != null) {
			dataRead = true;
			if (kJson.JsonContainsKey(kData.dbinit, "controls/contrast")) kGlobals.contrastVisible = kJson.JsonToBoolean(kData.dbinit["controls"]["contrast"]);
		}
		if (kGlobals.contrastVisible != lastVisible) visible = kGlobals.contrastVisible;
		kGlobals.contrastVisible = visible;
		lastVisible = visible;
		// The filter is drawn by the current camera's AnaglyphRenderCamera.
		kCameraControl current = k.cameraManager != null ? k.cameraManager.GetCurrentCamera() : null;
		if (kGlobals.contrastVisible && current != null && current.GetComponent<AnaglyphRenderCamera>() == null) current.gameObject.AddComponent(typeof(AnaglyphRenderCamera));
	}

	public virtual void SetContrast(float value) {
		contrast = Mathf.Clamp(value, Mathf.Min(minimum, maximum), Mathf.Max(minimum, maximum));
		kGlobals.contrast = contrast;
		lastContrast = contrast;
		if (material != null) material.SetFloat("_Contrast", contrast);
	}

	public virtual Material GetMaterial() {
		if (material == null) {
			material = new Material(contrastShader != null ? contrastShader : Shader.Find("Hidden/Contrast"));
			material.SetFloat("_Contrast", contrast);
		}
		return material;
	}

	public virtual bool IsMouseOverBar() {
		return IsBarShown() && barRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOverBar() {
		return IsBarShown() && Input.touchCount > 0 && barRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
	}

	public virtual void OnGUI() {
		if (!IsBarShown()) return;
		GUI.skin = k.skinManager.GetCurrentGUISkin();
		GUIStyle barStyle = GUI.skin.GetStyle("Contrast Bar");
		GUIStyle thumbStyle = GUI.skin.GetStyle("Contrast Bar Thumb");
		float width = barStyle.fixedWidth > 0 ? barStyle.fixedWidth : 20;
		float height = barStyle.fixedHeight > 0 ? barStyle.fixedHeight : Screen.height / 4;
		float x = GetSide() == HorizontalAlign.Left ? barStyle.margin.left : Screen.width - width - barStyle.margin.right;
		barRect = new Rect(x, (Screen.height - height) / 2, width, height);
		Event @event = Event.current;
		if (@event.type == EventType.MouseDown && @event.button == 0 && barRect.Contains(@event.mousePosition)) dragging = true;
		if (dragging && (@event.type == EventType.MouseDown || @event.type == EventType.MouseDrag)) {
			float value = 1 - Mathf.Clamp01((@event.mousePosition.y - barRect.y) / barRect.height);
			SetContrast(minimum + (maximum - minimum) * value);
			@event.Use();
		}
		if (@event.type == EventType.MouseUp) dragging = false;
		GUI.Box(barRect, string.Empty, barStyle);
		float thumbHeight = thumbStyle.fixedHeight > 0 ? thumbStyle.fixedHeight : width;
		float normalized = maximum != minimum ? (contrast - minimum) / (maximum - minimum) : 0;
		GUI.Box(new Rect(barRect.x, barRect.y + (barRect.height - thumbHeight) * (1 - normalized), barRect.width, thumbHeight), string.Empty, thumbStyle);
	}

	protected virtual bool IsBarShown() {
		return kGlobals.contrastVisible && !kGlobals.screenshot && k.service != null && k.service.UsingOnGUI() && k.skinManager != null;
	}

	protected virtual HorizontalAlign GetSide() {
		if (k.data == null || !k.data.IsRightToLeft()) return align;
		return align == HorizontalAlign.Left ? HorizontalAlign.Right : HorizontalAlign.Left;
	}
}
