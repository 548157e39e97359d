/// <summary>
/// Whether a text is visible or hidden, with Visible as zero.
/// </summary>
public enum TextHiddenState {
	Visible,
	Hidden,
}
