// Stand-in for the Unity engine, not Unity itself: the keys that the game reads.
namespace UnityEngine {
	public enum KeyCode {
		LeftShift
	}
}
