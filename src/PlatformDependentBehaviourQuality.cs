/// <summary>
/// Quality filter of PlatformDependentBehaviour: low, medium and high are quality levels 1, 3 and 5.
/// </summary>
public enum PlatformDependentBehaviourQuality {
	low,
	medium,
	high,
	mediumAndLow,
	mediumAndHigh,
}
