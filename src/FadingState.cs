/// <summary>
/// Fade progress: none, fading in, or fading out.
/// </summary>
public enum FadingState {
	None,
	FadingIn,
	FadingOut
}
