/// <summary>
/// Pages slide in and out; rects are used only once a page is Opened.
/// </summary>
public enum PageState {
	Closed,
	Opening,
	Opened,
	Closing,
}
