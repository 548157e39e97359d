/// <summary>
/// The three axes x, y and z as enum values.
/// </summary>
public enum DummyAxis {
	x,
	y,
	z
}
