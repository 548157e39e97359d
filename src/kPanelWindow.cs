using UnityEngine;

/// <summary>
/// A window without header and footer (drawn in the "Panel Window" style): its owner places it
/// and fills its content, so its data counts as ready from the start.
/// </summary>
[System.Serializable]
public class kPanelWindow : kCustomWindow {

	public override void Initialize() {
		if (!initialized) {
			internalId = kWindowManager.windows.Length;
			SetDataReady();
		}
		base.Initialize();
		// Its owner shows it.
		waitForLoadDataForShow = false;
	}

	public virtual void OnGUI() {
		if (initialized && kGlobals.windowsVisible && k.service.UsingOnGUI()) {
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = depth;

			Color guiColor = GUI.color;
			guiColor.a = currentAlpha;
			GUI.color = guiColor;
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, pivotPoint);

			StickToScreen();
			windowRect = GUI.Window(internalId, windowRect, WindowFunc, string.Empty, GetCurrentWindowStyle());
			KeepOnScreen();

			if (Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && windowRect.Contains(Event.current.mousePosition))
				Event.current.Use();

			guiColor = GUI.color;
			guiColor.a = 1f;
			GUI.color = guiColor;
		}
	}

	protected virtual GUIStyle GetCurrentWindowStyle() {
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		return currentSkin ? currentSkin.GetStyle("Panel Window") : GUIStyle.none;
	}

	protected virtual void WindowFunc(int windowID) {
		Color guiColor = GUI.color;
		guiColor.a = currentAlpha;
		GUI.color = guiColor;

		if (isDragged && !IsMouseOverWindow()) {
			isDragged = false;
			kService.input.SetGUIDragging(false);
		}
		if (isDragged) SetMoved(true);

		RectOffset padding = GetCurrentWindowStyle().padding;
		Rect contentRect = new Rect(padding.left, padding.top, windowRect.width - padding.left - padding.right, windowRect.height - padding.top - padding.bottom);
		GUILayout.BeginArea(contentRect);
		Content(new Rect(0, 0, contentRect.width, contentRect.height), kService.data.IsRightToLeft(), Event.current);
		GUILayout.EndArea();

		// Without a header the whole panel is the drag handle.
		if (draggable && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
			isDragged = Event.current.type == EventType.MouseDown;
			kService.input.SetGUIDragging(isDragged);
			GUI.DragWindow(new Rect(0, 0, windowRect.width, windowRect.height));
		}
	}

	public virtual void Content(Rect rect, bool isRTL, Event @event) {}

	/// <summary>
	/// Sizes the window to the content plus the style's padding; SetSize runs only on a change.
	/// </summary>
	protected virtual void ResizeToContentSize(int newContentWidth, int newContentHeight) {
		RectOffset padding = GetCurrentWindowStyle().padding;
		int newWidth = newContentWidth + padding.left + padding.right;
		int newHeight = newContentHeight + padding.top + padding.bottom;

		if (width != newWidth || height != newHeight) SetSize(newWidth, newHeight);
	}
}
