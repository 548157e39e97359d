/// <summary>
/// Config type enum whose only member is NarrationPhaseManager.
/// </summary>
public enum ConfigType {
	NarrationPhaseManager
}
