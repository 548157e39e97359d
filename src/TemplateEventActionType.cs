/// <summary>
/// Template event action types; Button is the only value.
/// </summary>
public enum TemplateEventActionType {
	Button,
}
