// Stand-in for the Unity engine, not Unity itself: a sphere collider, sized in world units.
namespace UnityEngine {
	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}
}
