using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named stopwatches on real time: Start (re)starts one, Check gives the seconds since its start
/// (0 for a name that is not running), End drops it.
/// </summary>
public class TimerUtil {
	private static Dictionary<string, float> timers = new Dictionary<string, float>();

	public static void Start(string name) {
		timers[name] = Time.realtimeSinceStartup;
	}

	public static float Check(string name) {
		float startTime;
		if (!timers.TryGetValue(name, out startTime)) return 0;
		return Time.realtimeSinceStartup - startTime;
	}

	public static void End(string name) {
		timers.Remove(name);
	}
}
