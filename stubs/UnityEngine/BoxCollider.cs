// Stand-in for the Unity engine, not Unity itself: an axis-aligned box collider, sized in world units.
namespace UnityEngine {
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}
}
