/// <summary>
/// Page colour schemes: dark or light, with Dark as zero.
/// </summary>
public enum PageStyle {
	Dark,
	Light,
}
