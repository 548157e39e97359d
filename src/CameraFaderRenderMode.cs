/// <summary>
/// Camera fader render modes: undefined, active or passive, in that order.
/// </summary>
public enum CameraFaderRenderMode {
	Undefined,
	Active,
	Passive
}
