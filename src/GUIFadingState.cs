/// <summary>
/// GUI fade progress: none, fading in, or fading out.
/// </summary>
public enum GUIFadingState {
	None,
	FadingIn,
	FadingOut
}
