using UnityEngine;

/// <summary>
/// A cascading submenu window of an EventGUI: shows the owner's menu menuIndex beside its parent
/// window, on the side openPanelLeft names, and sizes itself to the menu.
/// </summary>
[System.Serializable]
public class EventGUIPanel : kWindow {
	[HideInInspector]
	public int menuIndex = 0;
	[HideInInspector]
	public bool openPanelLeft = false;

	protected EventGUI owner;

	public virtual void InitPanel(EventGUI _owner) {
		owner = _owner;
		// The owner's menus are loaded by now, so the panel can show at once.
		SetDataReady();
	}

	public virtual string GetClassName() {
		return GetType().Name;
	}

	protected override void Content(Rect rect, bool isRTL, Event @event) {
		title = owner.menu[menuIndex].name;
		rawTitle = owner.menu[menuIndex].rawName;
		GUI.BeginGroup(rect);
		Vector2 size = owner.DrawMenuContent(menuIndex, rect, windowRect);
		GUI.EndGroup();
		ResizeToContentSize((int)size.x, (int)size.y);
	}
}
