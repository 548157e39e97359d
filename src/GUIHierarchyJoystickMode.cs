/// <summary>
/// Joystick modes: mixed, move only, or look only.
/// </summary>
public enum GUIHierarchyJoystickMode {
	Mixed,
	Move,
	Look
}
