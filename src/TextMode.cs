/// <summary>
/// Text modes carried by DoTextModeChanged: common, extra visible, extra hidden, game.
/// </summary>
public enum TextMode {
	Common,
	ExtraVisible,
	ExtraHidden,
	Game,
}
