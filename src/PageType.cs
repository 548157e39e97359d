/// <summary>
/// Page kinds: unknown, settings, related, info, help, Menu3DSearch, export.
/// </summary>
public enum PageType {
	Unknown,
	Settings,
	Related,
	Info,
	Help,
	Menu3DSearch,
	Export,
}
