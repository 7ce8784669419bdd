// Stand-in for the Unity engine, not Unity itself: scaled game time, a fixed step a frame.
namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1f;

		public static float time { get; internal set; }

		public static float deltaTime {
			get { return Engine.step * timeScale; }
		}
	}
}
