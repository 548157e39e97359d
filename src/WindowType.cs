/// <summary>
/// Window kinds: panel, header, header and footer, or quiz.
/// </summary>
public enum WindowType {
	Panel,
	Header,
	HeaderAndFooter,
	Quiz,
}
