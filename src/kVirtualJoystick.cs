using UnityEngine;

/// <summary>
/// The on-screen joystick of a joystick-navigated camera (CameraFlag.JoystickNavigated): it is
/// attached to such a current camera, and the component is enabled while it shows. Its place
/// follows kGlobals.joystickAlign. In the OnGUI path it draws itself: dragging the stick sends
/// DoJoystickMoveTurn to the camera, up/down as move and left/right as turn, each -1..1.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/VirtualJoystick")]
public class kVirtualJoystick : kGUIBase {
	public JoystickHorizontalAlign alignHorizontal = JoystickHorizontalAlign.Left;
	private kCameraControl cameraToAttach;
	private Rect padRect = kConstants.NULLRECT;
	private bool dragging;
	private Vector2 axes = Vector2.zero;

	public virtual void Awake() {
		SetEnabled(false);
	}

	public virtual void Update() {
		alignHorizontal = kGlobals.joystickAlign;
		if (dragging && cameraToAttach != null) k.events.DoJoystickMoveTurn(cameraToAttach.gameObject, axes.y, axes.x);
	}

	public virtual bool IsAttached() {
		return cameraToAttach != null;
	}

	public virtual kCameraControl GetCameraToAttach() {
		return cameraToAttach;
	}

	/// <summary>Shows or hides the joystick; it shows only while attached.</summary>
	public virtual void SetActive(bool active) {
		SetEnabled(active && IsAttached());
		if (!enabled) dragging = false;
	}

	public virtual bool IsMouseOverJoystick() {
		return enabled && padRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}

	public virtual bool IsTouchOverJoystick() {
		if (!enabled) return false;
		for (int i = 0; i < Input.touchCount; i++) if (padRect.Contains(kUtils.ReverseY(Input.GetTouch(i).position))) return true;
		return false;
	}

	public override bool IsMouseOver() {
		return IsMouseOverJoystick();
	}

	public override bool IsTouchOver() {
		return IsTouchOverJoystick();
	}

	public virtual void OnCameraChanged(object[] @params) {
		kCameraControl cameraControl = @params[1] as kCameraControl;
		cameraToAttach = (cameraControl != null && cameraControl.HasFlag(CameraFlag.JoystickNavigated)) ? cameraControl : null;
		SetActive(!kGlobals.screenshot);
	}

	public virtual void OnGUI() {
		if (!k.service.UsingOnGUI() || !IsAttached()) return;
		GUI.skin = k.skinManager.GetCurrentGUISkin();
		GUIStyle backgroundStyle = GUI.skin.GetStyle("Virtual Joystick Background");
		GUIStyle stickStyle = GUI.skin.GetStyle("Virtual Joystick Stick");
		float size = backgroundStyle.fixedWidth > 0 ? backgroundStyle.fixedWidth : 128;
		float x = backgroundStyle.margin.left;
		if (alignHorizontal == JoystickHorizontalAlign.Center) x = (Screen.width - size) / 2;
		else if (alignHorizontal == JoystickHorizontalAlign.Right) x = Screen.width - size - backgroundStyle.margin.right;
		padRect = new Rect(x, Screen.height - size - backgroundStyle.margin.bottom, size, size);
		Event @event = Event.current;
		if (@event.type == EventType.MouseDown && @event.button == 0 && padRect.Contains(@event.mousePosition)) dragging = true;
		if (dragging && (@event.type == EventType.MouseDown || @event.type == EventType.MouseDrag)) {
			// Up on the screen is forward: GUI y grows downwards.
			Vector2 offset = (@event.mousePosition - padRect.center) / (size / 2);
			axes = Vector2.ClampMagnitude(new Vector2(offset.x, -offset.y), 1);
			@event.Use();
		}
		if (@event.type == EventType.MouseUp) {
			if (dragging && cameraToAttach != null) k.events.DoJoystickMoveTurn(cameraToAttach.gameObject, 0f, 0f);
			dragging = false;
			axes = Vector2.zero;
		}
		GUI.Box(padRect, string.Empty, backgroundStyle);
		float stickSize = stickStyle.fixedWidth > 0 ? stickStyle.fixedWidth : size / 2;
		Vector2 stickCenter = padRect.center + new Vector2(axes.x, -axes.y) * (size - stickSize) / 2;
		GUI.Box(new Rect(stickCenter.x - stickSize / 2, stickCenter.y - stickSize / 2, stickSize, stickSize), string.Empty, stickStyle);
	}
}
