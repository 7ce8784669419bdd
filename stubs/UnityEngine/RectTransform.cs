// Stand-in for the Unity engine, not Unity itself: the Transform of a UI element.
namespace UnityEngine {
	public class RectTransform : Transform {
	}
}
