// Stand-in for the Unity engine, not Unity itself: a blank sprite.
namespace UnityEngine {
	public class Sprite : Object {
	}
}
