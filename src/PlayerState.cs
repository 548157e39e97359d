/// <summary>
/// Player states: downloading, paused, or playing, in that order.
/// </summary>
public enum PlayerState {
	Downloading,
	Paused,
	Playing,
}
