/// <summary>
/// Data access mode: external or internal, with External as zero.
/// </summary>
public enum DataAccessMode {
	External,
	Internal
}
