using UnityEngine;

/// <summary>
/// The zoom bar at a side of the screen (align, mirrored in right-to-left mode), for a zoomable
/// current camera when the dbinit "controls/zoom" and kGlobals.zoomVisible allow it. It shows the
/// k.zoomBar value, a press or drag on it sets the camera's zoom, and it fades out after uptime
/// seconds without a change.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Zoom")]
public class kZoom : kGUIBase {
	public HorizontalAlign align = HorizontalAlign.Right;
	public float uptime = 3f;
	public float speed = 5f;
	private Rect barRect = kConstants.NULLRECT;
	private float currentAlpha;
	private float idleTime;
	private bool dragging;

	public virtual bool IsLeftBarActive() {
		return IsActive() && GetSide() == HorizontalAlign.Left;
	}

	public virtual bool IsRightBarActive() {
		return IsActive() && GetSide() == HorizontalAlign.Right;
	}

	public virtual bool IsMouseOverBar() {
		return IsActive() && currentAlpha > 0 && barRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOverBar() {
		return IsActive() && currentAlpha > 0 && Input.touchCount > 0 && barRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
	}

	public override bool IsMouseOver() {
		return IsMouseOverBar();
	}

	public override bool IsTouchOver() {
		return IsTouchOverBar();
	}

	public virtual void Update() {
		// A zoom in progress, a drag or the pointer on the bar keeps it shown.
		if ((k.zoomBar != null && k.zoomBar.IsDoingZoom()) || dragging || IsMouseOverBar()) idleTime = 0;
		else idleTime += Time.deltaTime;
		currentAlpha = Mathf.MoveTowards(currentAlpha, idleTime < uptime ? 1 : 0, Time.deltaTime * speed);
	}

	public virtual void OnGUI() {
		if (!IsActive() || !k.service.UsingOnGUI()) return;
		GUI.skin = k.skinManager.GetCurrentGUISkin();
		GUIStyle barStyle = GUI.skin.GetStyle("Zoom Bar");
		GUIStyle thumbStyle = GUI.skin.GetStyle("Zoom Bar Thumb");
		float width = barStyle.fixedWidth > 0 ? barStyle.fixedWidth : 20;
		float height = barStyle.fixedHeight > 0 ? barStyle.fixedHeight : Screen.height / 2;
		float x = GetSide() == HorizontalAlign.Left ? barStyle.margin.left : Screen.width - width - barStyle.margin.right;
		barRect = new Rect(x, (Screen.height - height) / 2, width, height);
		Event @event = Event.current;
		if (currentAlpha > 0) {
			if (@event.type == EventType.MouseDown && @event.button == 0 && barRect.Contains(@event.mousePosition)) dragging = true;
			if (dragging && (@event.type == EventType.MouseDown || @event.type == EventType.MouseDrag)) {
				float value = Mathf.Clamp01((@event.mousePosition.y - barRect.y) / barRect.height);
				k.cameraManager.GetCurrentCamera().SetZoom(1 - value);
				@event.Use();
			}
		}
		if (@event.type == EventType.MouseUp) dragging = false;
		Color color = GUI.color;
		float alpha = color.a;
		color.a = currentAlpha;
		GUI.color = color;
		GUI.Box(barRect, string.Empty, barStyle);
		float thumbHeight = thumbStyle.fixedHeight > 0 ? thumbStyle.fixedHeight : width;
		float thumbY = barRect.y + (barRect.height - thumbHeight) * (k.zoomBar != null ? k.zoomBar.GetValue() : 0);
		GUI.Box(new Rect(barRect.x, thumbY, barRect.width, thumbHeight), string.Empty, thumbStyle);
		color.a = alpha;
		GUI.color = color;
	}

	/// <summary>A new camera shows the bar again.</summary>
	public virtual void OnCameraChanged(object[] @params) {
		idleTime = 0;
	}

	private bool IsActive() {
		if (!kGlobals.zoomVisible || kGlobals.screenshot) return false;
		if (kJson.JsonContainsKey(kData.dbinit, "controls/zoom") && !kJson.JsonToBoolean(kData.dbinit["controls"]["zoom"])) return false;
		kCameraControl cameraControl = k.cameraManager != null ? k.cameraManager.GetCurrentCamera() : null;
		return cameraControl != null && (cameraControl.HasFlag(CameraFlag.PositionZoomable) || cameraControl.HasFlag(CameraFlag.FieldOfViewZoomable) || cameraControl.HasFlag(CameraFlag.OrthographicZoomable));
	}

	private HorizontalAlign GetSide() {
		if (k.data == null || !k.data.IsRightToLeft()) return align;
		return align == HorizontalAlign.Left ? HorizontalAlign.Right : HorizontalAlign.Left;
	}
}
