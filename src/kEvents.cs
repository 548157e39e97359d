/*
 * SendEvent delivers one named message in two passes: first to the GameObject of every active
 * kAsset found in the scene, then to each registered receiver, and to its children for Broadcast
 * receivers. A shared HashSet makes sure each GameObject gets at most one SendMessage per event.
 * That matters because SendMessage already calls the method on every component of that object.
 * Registered receivers sit in three parallel lists; destroyed ones are skipped and pruned after
 * each event. Every Do method only builds its payload array and calls SendEvent, so handler names
 * must match the strings used here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The event dispatcher behind k.events: each DoXxx delivers the message OnXxx, with the Do method's
/// arguments in order as an object[] payload, to the managers (the kAsset components in the scene)
/// and to the objects registered by AddToReceivers. Each object gets a message once per event; the
/// handler taking the payload, or else a parameterless one, is called (SendMessage).
/// </summary>
public class kEvents : kAsset {

	/// <summary>
	/// The three lists are parallel: index i in each belongs to the same receiver. They must always
	/// be added to and removed from together.
	/// </summary>
	private List<GameObject> receivers = new List<GameObject>();
	private List<MessageSendingMethod> sendingMethods = new List<MessageSendingMethod>();
	private List<bool> requireReceivers = new List<bool>();

	/// <summary>Registers an object for every event; requireReceiver: the object itself must have a
	/// handler for each message (SendMessageOptions.RequireReceiver). An object registers once.</summary>
	public virtual void AddToReceivers(GameObject receiver, MessageSendingMethod sendingMethod, bool requireReceiver) {
		// Null or destroyed objects and objects already registered are ignored, so the first
		// registration's options stay in force.
		if (!receiver || receivers.Contains(receiver)) return;
		receivers.Add(receiver);
		sendingMethods.Add(sendingMethod);
		requireReceivers.Add(requireReceiver);
	}

	public virtual void SendMsg(GameObject receiver, string message, object[] @params) {
		// Sends to one object only, bypassing the receiver list and the once-per-event check, and
		// never requires a handler.
		receiver.SendMessage(message, @params, SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void SendEvent(string message, object[] @params) {
		// A GameObject holding several kAsset components, or one that is also a receiver, still
		// gets the message once.
		HashSet<GameObject> reached = new HashSet<GameObject>();
		// FindObjectsOfType returns only active objects, so managers on inactive GameObjects miss
		// the event.
		foreach (Object manager in FindObjectsOfType(typeof(kAsset))) {
			GameObject go = ((Component)manager).gameObject;
			if (reached.Add(go)) go.SendMessage(message, @params, SendMessageOptions.DontRequireReceiver);
		}
		// Receivers added by a handler during this event get the next one.
		int count = receivers.Count;
		for (int i = 0; i < count; i++) {
			GameObject receiver = receivers[i];
			if (!receiver) continue;
			// With RequireReceiver, Unity logs an error when no component on the object has the
			// method. A receiver already reached as a manager is not sent again, so it gets no
			// such check.
			if (reached.Add(receiver)) receiver.SendMessage(message, @params, requireReceivers[i] ? SendMessageOptions.RequireReceiver : SendMessageOptions.DontRequireReceiver);
			if (sendingMethods[i] == MessageSendingMethod.Broadcast) {
				// Passing true includes inactive children. The receiver's own Transform is in the
				// list too, but the reached set skips it.
				foreach (Component child in receiver.GetComponentsInChildren(typeof(Transform), true)) {
					if (reached.Add(child.gameObject)) child.gameObject.SendMessage(message, @params, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// Walking backward keeps the remaining indices valid while entries are removed.
		for (int i = receivers.Count - 1; i >= 0; i--) {
			if (receivers[i]) continue;
			receivers.RemoveAt(i);
			sendingMethods.RemoveAt(i);
			requireReceivers.RemoveAt(i);
		}
	}

	/// <summary>
	/// The event name is used as the message name unchanged, and the params array is passed as the
	/// payload itself.
	/// </summary>
	public virtual void DoCustomEvent(string eventName, params object[] @params) { SendEvent(eventName, @params); }

	public virtual void DoDataLoadError(string url) { SendEvent("OnDataLoadError", new object[] { url }); }
	/// <summary>
	/// Both overloads send the same message with a payload of one or two items, so handlers must
	/// check the length before reading the error.
	/// </summary>
	public virtual void DoDataLoadError(string url, string error) { SendEvent("OnDataLoadError", new object[] { url, error }); }
	public virtual void DoCreateTemplateEventAction(object sender, TemplateEventActionData eventAction) { SendEvent("OnCreateTemplateEventAction", new object[] { sender, eventAction }); }

	// Pointer
	public virtual void DoClickedAnywhere(ClickPosition position, ClickedButton button) { SendEvent("OnClickedAnywhere", new object[] { position, button }); }
	/// <summary>
	/// A handler taking object[] gets an empty array here.
	/// </summary>
	public virtual void DoPointerMoved() { SendEvent("OnPointerMoved", new object[0]); }
	public virtual void DoDoubleClicked(ClickPosition position) { SendEvent("OnDoubleClicked", new object[] { position }); }
	public virtual void DoLongClicked(ClickPosition position) { SendEvent("OnLongClicked", new object[] { position }); }
	public virtual void DoRightClicked(ClickPosition position) { SendEvent("OnRightClicked", new object[] { position }); }
	public virtual void DoJoystickMoveTurn(GameObject target, float move, float turn) { SendEvent("OnJoystickMoveTurn", new object[] { target, move, turn }); }
	/// <summary>
	/// This overload shares its message with the float version but carries Vector2 values, so
	/// handlers must check the item types.
	/// </summary>
	public virtual void DoJoystickMoveTurn(GameObject target, Vector2 move, Vector2 look) { SendEvent("OnJoystickMoveTurn", new object[] { target, move, look }); }

	// Texts
	public virtual void DoText2DClick(kText2D text, TextRegion region) { SendEvent("OnText2DClick", new object[] { text, region }); }
	public virtual void DoText3DClick(kText3D text, TextRegion region) { SendEvent("OnText3DClick", new object[] { text, region }); }
	public virtual void DoText2DDoubleClick(kText2D text, TextRegion region) { SendEvent("OnText2DDoubleClick", new object[] { text, region }); }
	public virtual void DoText3DDoubleClick(kText3D text, TextRegion region) { SendEvent("OnText3DDoubleClick", new object[] { text, region }); }
	public virtual void DoTextModeChanged(TextMode textMode) { SendEvent("OnTextModeChanged", new object[] { textMode }); }
	public virtual void DoRelativeFontSizeChanged(float relativeFontSize) { SendEvent("OnRelativeFontSizeChanged", new object[] { relativeFontSize }); }
	public virtual void DoHintShow(HintStruct hint) { SendEvent("OnHintShow", new object[] { hint }); }
	public virtual void DoHintHide(HintStruct hint) { SendEvent("OnHintHide", new object[] { hint }); }

	// Windows and pages
	public virtual void DoWindowShow(kCustomWindow window) { SendEvent("OnWindowShow", new object[] { window }); }
	public virtual void DoWindowHide(kCustomWindow window, bool closedWithButton) { SendEvent("OnWindowHide", new object[] { window, closedWithButton }); }
	public virtual void DoWindowDialogClosed(string windowId) { SendEvent("OnWindowDialogClosed", new object[] { windowId }); }
	public virtual void DoPageShow(kPage page) { SendEvent("OnPageShow", new object[] { page }); }
	public virtual void DoPageHide(kPage page) { SendEvent("OnPageHide", new object[] { page }); }
	public virtual void DoRelatedUpdated(bool hasRelated) { SendEvent("OnRelatedUpdated", new object[] { hasRelated }); }
	public virtual void DoExecuteRelated(RelatedStruct related) { SendEvent("OnExecuteRelated", new object[] { related }); }
	public virtual void DoSettingClick(SettingsGroupStruct group, SettingStruct setting) { SendEvent("OnSettingClick", new object[] { group, setting }); }
	public virtual void DoSettingChange(SettingsGroupStruct group, SettingStruct setting, float value) { SendEvent("OnSettingChange", new object[] { group, setting, value }); }

	// Popup menu
	public virtual void DoPopupMenuShow() { SendEvent("OnPopupMenuShow", new object[0]); }
	public virtual void DoPopupMenuHide() { SendEvent("OnPopupMenuHide", new object[0]); }
	public virtual void DoPopupMenuItemClick(PopupMenuItemStruct item, PopupMenuItemRegion region) { SendEvent("OnPopupMenuItemClick", new object[] { item, region }); }
	public virtual void DoPopupMenuItemChange(PopupMenuItemStruct item, float value) { SendEvent("OnPopupMenuItemChange", new object[] { item, value }); }
	public virtual void DoSubmenuItemClick(PopupMenuItemStruct item, SubmenuItemStruct submenuItem, SubmenuItemRegion region) { SendEvent("OnSubmenuItemClick", new object[] { item, submenuItem, region }); }

	// Bars and buttons
	public virtual void DoToolBarShow() { SendEvent("OnToolBarShow", new object[0]); }
	public virtual void DoToolBarHide() { SendEvent("OnToolBarHide", new object[0]); }
	public virtual void DoTitleChanged(string title) { SendEvent("OnTitleChanged", new object[] { title }); }
	public virtual void DoToolButtonClick(ToolButtonStruct button) { SendEvent("OnToolButtonClick", new object[] { button }); }
	public virtual void DoToolButtonChange(ToolButtonStruct button, float value) { SendEvent("OnToolButtonChange", new object[] { button, value }); }
	/// <summary>
	/// lastButton is the button that was current when the click happened.
	/// </summary>
	public virtual void DoControlButtonClick(ControlButtonStruct button, ControlButtonStruct lastButton) { SendEvent("OnControlButtonClick", new object[] { button, lastButton }); }
	// After the icon's state flips (kControlIcons), the icon's own event goes out: OnControlIcon<id>Click.
	public virtual void DoControlIconClick(ControlIconStruct icon) { SendEvent("OnControlIconClick", new object[] { icon }); SendEvent("OnControlIcon" + icon.id + "Click", new object[] { icon }); }
	public virtual void DoLogoClick(bool fullScreen) { SendEvent("OnLogoClick", new object[] { fullScreen }); }
	public virtual void DoFullScreen(bool fullScreen) { SendEvent("OnFullScreen", new object[] { fullScreen }); }

	// Tools and players
	public virtual void DoDrawToolPencilClick(bool selected) { SendEvent("OnDrawToolPencilClick", new object[] { selected }); }
	public virtual void DoScreenshotTaken() { SendEvent("OnScreenshotTaken", new object[0]); }
	public virtual void DoAnimationPlayerPlay(AnimationListItem item) { SendEvent("OnAnimationPlayerPlay", new object[] { item }); }
	public virtual void DoAnimationPlayerPause(AnimationListItem item) { SendEvent("OnAnimationPlayerPause", new object[] { item }); }
	public virtual void DoSoundPlayerPlay(SoundListItem item) { SendEvent("OnSoundPlayerPlay", new object[] { item }); }
	public virtual void DoSoundPlayerPause(SoundListItem item) { SendEvent("OnSoundPlayerPause", new object[] { item }); }
}
