// Stand-in for the Unity engine, not Unity itself: a UI button; the host calls its handlers.
namespace UnityEngine.UI {
	public class Button : Component {
	}
}
