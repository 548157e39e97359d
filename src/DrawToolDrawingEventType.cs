/// <summary>
/// Drawing events: a stroke was created, or all strokes were deleted.
/// </summary>
public enum DrawToolDrawingEventType {
	strokeCreated,
	allDeleted
}
