// Stand-in for UnityEngine.Random (engine): a seedable pseudo-random source.
namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random();
		static int currentSeed;

		public static void InitState(int seed) { currentSeed = seed; rng = new System.Random(seed); }
		public static int seed { get { return currentSeed; } set { InitState(value); } }

		// Both ends included.
		public static float Range(float minInclusive, float maxInclusive) {
			return minInclusive + (maxInclusive - minInclusive) * value;
		}
		// Max excluded; with min > max the result lies in (max, min].
		public static int Range(int minInclusive, int maxExclusive) {
			if (minInclusive < maxExclusive) return minInclusive + rng.Next(maxExclusive - minInclusive);
			if (minInclusive > maxExclusive) return minInclusive - rng.Next(minInclusive - maxExclusive);
			return minInclusive;
		}
		// In [0, 1], both ends included.
		public static float value { get { return (float)(rng.Next(16777217) / 16777216.0); } }
	}
}
