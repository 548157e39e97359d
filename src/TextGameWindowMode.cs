/// <summary>
/// Text game window layouts: full or compact, with Full as zero.
/// </summary>
public enum TextGameWindowMode {
	Full,
	Compact,
}
