// Stand-in for the Unity engine, not Unity itself: the size of the screen in pixels.
namespace UnityEngine {
	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}
}
