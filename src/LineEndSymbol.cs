/// <summary>
/// None is the default; lines ask for a symbol on an end.
/// </summary>
public enum LineEndSymbol {
	None,
	Cone,
}
