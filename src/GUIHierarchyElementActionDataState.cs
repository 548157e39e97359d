/// <summary>
/// Action data progress: none, started, or ended, in that order.
/// </summary>
public enum GUIHierarchyElementActionDataState {
	None,
	Started,
	Ended
}
