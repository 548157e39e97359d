/// <summary>
/// Alignment reference: the virtual screen or the physical screen.
/// </summary>
public enum FixedAlignTo {
	VirtualScreen,
	PhysicalScreen
}
