/// <summary>
/// Cast to int by the GUI hierarchy manager: High must stay 2.
/// </summary>
public enum PerformanceLevel {
	Low = 0,
	Medium = 1,
	High = 2,
}
