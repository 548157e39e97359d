using UnityEngine;

/// <summary>
/// The performance level chosen for the scene (kGlobals.performanceLevel, set by the settings).
/// </summary>
public class kPerformance : kAsset {
	public PerformanceLevel level {
		get { return kGlobals.performanceLevel; }
	}
}
