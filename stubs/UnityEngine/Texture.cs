// Stand-in for the Unity engine, not Unity itself: an image; nothing is drawn.
namespace UnityEngine {
	public class Texture : Object {
	}
}
