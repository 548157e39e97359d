/// <summary>
/// Effects on a behaviour: enable it, disable it, or destroy it.
/// </summary>
public enum PlatformDependentBehaviourEffect {
	enable,
	disable,
	destroy,
}
