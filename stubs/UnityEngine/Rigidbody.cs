// Stand-in for the Unity engine, not Unity itself: a body that the frame moves by its velocity.
namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity = Vector3.zero;
		public bool isKinematic;
		public float mass = 1f;

		// As a force over one fixed physics step of 0.02 s.
		public void AddForce(Vector3 force) {
			velocity += force * (0.02f / mass);
		}
	}
}
