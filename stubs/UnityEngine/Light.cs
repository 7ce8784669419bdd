// Stand-in for the Unity engine, not Unity itself: a light; only its colour is kept.
namespace UnityEngine {
	public class Light : Component {
		public Color color = Color.white;
	}
}
