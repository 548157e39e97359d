/// <summary>
/// Window images fading state: none, or fading in progress.
/// </summary>
public enum WindowImagesFadingState {
	None,
	Fading,
}
