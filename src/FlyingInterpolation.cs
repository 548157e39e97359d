/// <summary>
/// Flying interpolation choices; Linear is the only value.
/// </summary>
public enum FlyingInterpolation {
	Linear
}
