/// <summary>
/// Pending language data load stages; None is the only value.
/// </summary>
public enum PendingLanguageDataLoadStage {
	None,
}
