/// <summary>
/// Flying methods; LookAtTarget is the only value.
/// </summary>
public enum FlyingMethod {
	LookAtTarget
}
