/// <summary>
/// Transition kinds: switch, match, fading match, transformed fading match, layer mask change.
/// </summary>
public enum TransitionType {
	Switch,
	Match,
	FadingMatch,
	TransformedFadingMatch,
	LayerMaskChange,
}
