/// <summary>How k.events delivers to a registered receiver: to the object only, or to it and its children.</summary>
public enum MessageSendingMethod {
	Send,
	Broadcast
}
