/// <summary>
/// 2D text fade progress: none, fading in, or fading out.
/// </summary>
public enum Text2DFadeState {
	None,
	FadingIn,
	FadingOut,
}
