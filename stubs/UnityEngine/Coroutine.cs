// Stand-in for the Unity engine, not Unity itself: a running coroutine.
using System.Collections;

namespace UnityEngine {
	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime;
	}
}
