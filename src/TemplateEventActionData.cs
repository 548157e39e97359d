/// <summary>
/// An action that starts template events: its kind and the id of what it names (a control button's id
/// for Button). k.events.DoCreateTemplateEventAction fires one; a control button click is the same
/// action.
/// </summary>
[System.Serializable]
public class TemplateEventActionData {
	public TemplateEventActionType type = TemplateEventActionType.Button;
	public string id = string.Empty;

	public TemplateEventActionData(TemplateEventActionType _type, string _id) {
		type = _type;
		id = _id;
	}
}
