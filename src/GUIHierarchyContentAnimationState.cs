/// <summary>
/// Content animation cycle: faded in, fading out, faded out, fading in.
/// </summary>
public enum GUIHierarchyContentAnimationState {
	FadedIn,
	FadingOut,
	FadedOut,
	FadingIn
}
