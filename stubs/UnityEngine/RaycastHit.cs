// Stand-in for the Unity engine, not Unity itself: where a ray hit a collider.
namespace UnityEngine {
	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform {
			get { return collider.transform; }
		}
	}
}
