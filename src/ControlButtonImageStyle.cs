/// <summary>
/// Image style of a control button: none, normal or separated.
/// </summary>
public enum ControlButtonImageStyle {
	None,
	Normal,
	Separated
}
