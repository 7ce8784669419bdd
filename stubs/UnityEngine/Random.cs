// Stand-in for the Unity engine, not Unity itself: random numbers that a seed can repeat.
namespace UnityEngine {
	public static class Random {
		private static System.Random generator = new System.Random();

		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		// The upper bound is excluded; max <= min gives min.
		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
