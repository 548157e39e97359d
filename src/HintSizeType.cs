/// <summary>
/// Where a hint opens beside its label (below or above) and whether it had to shrink to fit.
/// </summary>
public enum HintSizeType {
	LowerNormal,
	LowerMinimized,
	UpperNormal,
	UpperMinimized,
}
