/// <summary>
/// None leaves the quit request to its plain course.
/// </summary>
public enum ServiceQuitAction {
	None,
	QuitDialogeAndEvent,
}
