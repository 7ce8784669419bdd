// Stand-in for the Unity engine, not Unity itself: a collider, solid or a trigger.
namespace UnityEngine {
	public class Collider : Component {
		public bool isTrigger;
		public Vector3 center = Vector3.zero;
		private static int count;
		// Orders the two colliders of a trigger pair the same way each frame.
		internal int id = ++count;
	}
}
