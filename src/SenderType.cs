/// <summary>
/// Sender type enum whose only member is Value.
/// </summary>
public enum SenderType {
	Value,
}
