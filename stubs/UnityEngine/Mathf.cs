// Stand-in for the Unity engine, not Unity itself: float helpers.
using System;

namespace UnityEngine {
	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}

		public static float Clamp(float value, float min, float max) {
			return value < min ? min : (value > max ? max : value);
		}

		public static int RoundToInt(float f) {
			return (int)Math.Round(f);
		}
	}
}
