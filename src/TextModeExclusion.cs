/// <summary>
/// Text modes a label stays out of: GameOnly keeps it out of the text game, AllModes out of every mode.
/// </summary>
public enum TextModeExclusion {
	None,
	GameOnly,
	AllModes,
}
