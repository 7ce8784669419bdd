// Stand-in for the Unity engine, not Unity itself: a collider, solid or a trigger.
namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 center = Vector3.zero;
	}
}
