// Stand-in for the Unity engine, not Unity itself: a UI image.
namespace UnityEngine.UI {
	public class Image : Component {
		public Color color = Color.white;
		public Sprite sprite;
	}
}
