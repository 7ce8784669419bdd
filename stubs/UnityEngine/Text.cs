// Stand-in for the Unity engine, not Unity itself: a UI text.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}
