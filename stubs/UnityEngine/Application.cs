// Stand-in for the Unity engine, not Unity itself: remembers the level asked for and a quit, for
// the host to read.
namespace UnityEngine {
	public static class Application {
		public static string levelRequested;
		public static bool quitRequested;

		public static void LoadLevel(string name) {
			levelRequested = name;
		}

		public static void Quit() {
			quitRequested = true;
		}
	}
}
