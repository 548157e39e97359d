using UnityEngine;

/// <summary>
/// Base of the scene's template events (TemplateEventSetVisibility, TemplateEventWindow,
/// TemplateEventCamera): a component that does one job when started. A menu item starts it through
/// its onEnable/onDisable lists, a script through StartEvent, and a control button through the
/// actions it lists: a click on that button, or k.events.DoCreateTemplateEventAction with the same
/// action. Each subclass does its job in StartEventSpecific between RegisterEventStart and
/// RegisterEventEnd, and decides itself when its linked events follow.
/// </summary>
[System.Serializable]
public class TemplateEvent : kAsset {
	public string id = string.Empty;
	/// <summary>What the event does, in words; written by SetName with the object's name.</summary>
	[HideInInspector]
	public string details = string.Empty;
	/// <summary>The gizmo colour of the event's kind.</summary>
	[HideInInspector]
	public Color color = Color.white;
	public TemplateEventActionData[] actions = new TemplateEventActionData[0];
	public bool startLinkedEvents;
	public TemplateEvent[] linkedEvents = new TemplateEvent[0];

	private GameObject startEventCallbackObject;

	public virtual void Awake() {
	}

	public virtual void Start() {
	}

	/// <summary>
	/// In the editor the object's name and details follow the settings.
	/// </summary>
	public virtual void Update() {
		if (!Application.isPlaying) SetName();
	}

	public virtual void SetName() {
		gameObject.name = "[Event] " + id;
	}

	public virtual void StartEvent() {
		StartEvent(null);
	}

	public virtual void StartEvent(object[] @params) {
		StartEventSpecific(@params);
	}

	public virtual void StartEventSpecific(object[] @params) {
		RegisterEventStart();
		RegisterEventEnd();
	}

	/// <summary>
	/// The object gets StartEventCallback({this}) each time the event starts.
	/// </summary>
	public virtual void SetStartEventCallbackObject(GameObject callbackObject) {
		startEventCallbackObject = callbackObject;
	}

	public virtual void RegisterEventStart() {
		if (startEventCallbackObject) startEventCallbackObject.SendMessage("StartEventCallback", new object[] { this }, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The event's work is done; nothing more to do in the base.
	/// </summary>
	public virtual void RegisterEventEnd() {
	}

	/// <summary>
	/// A click on a control button is the Button action with the button's id.
	/// </summary>
	public virtual void OnControlButtonClick(object[] @params) {
		ControlButtonStruct button = (ControlButtonStruct)@params[0];
		if (button != null) OnCreateTemplateEventAction(new object[] { null, new TemplateEventActionData(TemplateEventActionType.Button, button.id) });
	}

	/// <summary>
	/// Starts the event when it lists the action (same type and id); params: {sender, TemplateEventActionData}.
	/// </summary>
	public virtual void OnCreateTemplateEventAction(object[] @params) {
		TemplateEventActionData eventAction = (TemplateEventActionData)@params[1];
		for (int i = 0; i < actions.Length; i++) {
			if (actions[i] != null && actions[i].type == eventAction.type && actions[i].id == eventAction.id) {
				StartEvent(null);
				return;
			}
		}
	}

	public virtual void OnDrawGizmos() {
		Gizmos.color = color;
		Gizmos.DrawSphere(transform.position, 0.25f);
	}
}
