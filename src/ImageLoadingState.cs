/// <summary>
/// Image loading progress: none, started, done, or error.
/// </summary>
public enum ImageLoadingState {
	None,
	Started,
	Done,
	Error,
}
