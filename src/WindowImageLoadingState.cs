/// <summary>
/// Window image loading result: none, done, or error.
/// </summary>
public enum WindowImageLoadingState {
	None,
	Done,
	Error,
}
