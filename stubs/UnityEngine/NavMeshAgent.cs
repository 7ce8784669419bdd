// Stand-in for the Unity engine, not Unity itself: a navigation agent; empty.
namespace UnityEngine {
	public class NavMeshAgent : Component {
	}
}
