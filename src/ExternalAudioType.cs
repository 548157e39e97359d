/// <summary>
/// External audio type enum whose only member is Audio.
/// </summary>
public enum ExternalAudioType {
	Audio
}
