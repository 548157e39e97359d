/// <summary>
/// Setting kinds: none, toggle, or slider, with None as zero.
/// </summary>
public enum SettingType {
	None,
	Toggle,
	Slider,
}
