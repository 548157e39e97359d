/// <summary>
/// Which title parts show: title only, button only, or both.
/// </summary>
public enum TitleShowElements {
	TitleOnly,
	ButtonOnly,
	TitleAndButton,
}
