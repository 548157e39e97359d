/// <summary>
/// Window title placement: at the side or centred.
/// </summary>
public enum WindowTitleAlign {
	Side,
	Center,
}
