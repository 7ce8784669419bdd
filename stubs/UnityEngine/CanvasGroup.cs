// Stand-in for the Unity engine, not Unity itself: the opacity of a group of UI elements.
namespace UnityEngine {
	public class CanvasGroup : Component {
		public float alpha = 1f;
	}
}
