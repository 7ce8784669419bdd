// Stand-in for the Unity engine, not Unity itself: the mouse cursor remembers its texture.
namespace UnityEngine {
	public static class Cursor {
		public static Texture2D texture { get; private set; }

		public static void SetCursor(Texture2D cursorTexture, Vector2 hotspot, CursorMode cursorMode) {
			texture = cursorTexture;
		}
	}
}
