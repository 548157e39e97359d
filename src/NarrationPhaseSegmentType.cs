/// <summary>
/// Narration phase segment types; Stretch is the only value.
/// </summary>
public enum NarrationPhaseSegmentType {
	Stretch,
}
