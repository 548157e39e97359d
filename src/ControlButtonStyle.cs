/// <summary>
/// Control button styles, from None through content kinds to Custom.
/// </summary>
public enum ControlButtonStyle {
	None,
	NarrAnim,
	Narration,
	Animation,
	QuizGame,
	OtherGame,
	Timeline,
	Walking,
	Globe,
	Related,
	Custom
}
