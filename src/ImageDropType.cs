/// <summary>
/// Image drop kinds: screenshot, hint, info, text, or quiz.
/// </summary>
public enum ImageDropType {
	Screenshot,
	Hint,
	Info,
	Text,
	Quiz,
}
