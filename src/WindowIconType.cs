/// <summary>
/// Window icon kinds: none, quiz, other game, text game, eye, custom.
/// </summary>
public enum WindowIconType {
	None,
	Quiz,
	OtherGame,
	TextGame,
	Eye,
	Custom,
}
