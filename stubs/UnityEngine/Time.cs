// Stand-in for UnityEngine.Time (engine): frame time that the frame loop advances by a fixed step.
namespace UnityEngine {
	public static class Time {
		internal static int frameCountValue;
		static float timeValue, deltaTimeValue, realtimeValue;
		static float timeScaleValue = 1f;

		public static float time { get { return timeValue; } }
		public static float deltaTime { get { return deltaTimeValue; } }
		public static float timeScale { get { return timeScaleValue; } set { timeScaleValue = value < 0f ? 0f : value; } }
		// Real time follows the loop's steps (unscaled), so a run is repeatable.
		public static float realtimeSinceStartup { get { return realtimeValue; } }
		public static float unscaledTime { get { return realtimeValue; } }

		internal static void Advance(float step) {
			frameCountValue++;
			deltaTimeValue = step * timeScaleValue;
			timeValue += deltaTimeValue;
			realtimeValue += step;
		}
	}
}
