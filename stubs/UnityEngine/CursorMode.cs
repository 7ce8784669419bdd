// Stand-in for the Unity engine, not Unity itself: how the cursor is drawn.
namespace UnityEngine {
	public enum CursorMode {
		Auto,
		ForceSoftware
	}
}
