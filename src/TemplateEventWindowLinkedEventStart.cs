/// <summary>
/// OnAny: linked events follow every show or hide; OnRegistered: only a hide that came in registered.
/// </summary>
public enum TemplateEventWindowLinkedEventStart {
	OnAny,
	OnRegistered,
}
