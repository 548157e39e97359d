/// <summary>
/// Text language choice: primary or secondary, with Primary as zero.
/// </summary>
public enum TextLanguageMode {
	Primary,
	Secondary,
}
