// Stand-in for the Unity engine, not Unity itself: the stand-in's own frame loop. The host lays a
// scene out with LoadScene, keeps prefabs out of it with MakePrefab, and runs frames with RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Engine {
		public const float step = 0.02f;
		internal static int frameCount;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int loading;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		private static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

		internal class Invocation {
			public MonoBehaviour owner;
			public string methodName;
			public float next;
			public float rate;
		}

		// Drops the old scene; every object the layout makes exists before any of them gets Awake.
		public static void LoadScene(Action layout) {
			foreach (GameObject go in objects.ToArray()) {
				destroyNow(go);
			}
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			Physics.touching.Clear();
			Input.reset();
			loading++;
			try {
				layout();
			} finally {
				loading--;
			}
			foreach (GameObject go in objects.ToArray()) {
				wakeObject(go);
			}
		}

		// Takes a tree out of the scene: it is not found, updated or woken, and serves as an original.
		public static void MakePrefab(GameObject go) {
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) {
				MakePrefab(child.gameObject);
			}
		}

		public static void RunFrame() {
			frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours()) {
				if (!b.started) {
					b.started = true;
					b.send("Start");
				}
			}
			foreach (MonoBehaviour b in behaviours()) {
				if (b.started && b.gameObject.activeInHierarchy) {
					b.send("Update");
				}
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
				} else if (!c.done && frameCount >= c.resumeFrame && Time.time >= c.resumeTime) {
					resume(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray()) {
				if (i.owner != null && Time.time >= i.next) {
					i.next += i.rate;
					i.owner.send(i.methodName);
				}
			}
			invokes.RemoveAll(i => i.owner == null);
			// Physics steps here, after Update, coroutines and Invoke calls; Unity runs its
			// physics step before Update in each frame.
			Physics.step();
			foreach (MonoBehaviour b in behaviours()) {
				// OnGUI is sent once per frame here. Unity sends it at least twice per frame, for
				// layout and repaint, so Fading's alpha, which advances on each OnGUI call, would
				// change faster there.
				b.send("OnGUI");
			}
			foreach (KeyValuePair<Object, float> d in destroys.ToArray()) {
				if (d.Value <= Time.time) {
					destroys.Remove(d);
					destroyNow(d.Key);
				}
			}
			Input.reset();
		}

		internal static List<MonoBehaviour> behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.awoken) {
							list.Add(b);
						}
					}
				}
			}
			return list;
		}

		internal static void wakeTree(GameObject go) {
			wakeObject(go);
			foreach (Transform child in go.transform.children.ToArray()) {
				wakeTree(child.gameObject);
			}
		}

		private static void wakeObject(GameObject go) {
			if (go.isPrefab || go.destroyed || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken) {
					wake(b);
				}
			}
		}

		internal static void wake(MonoBehaviour b) {
			b.awoken = true;
			b.send("Awake");
		}

		// Runs the coroutine up to its first yield at once, as Unity does.
		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			resume(c);
			return c;
		}

		private static void resume(Coroutine c) {
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				more = false;
			}
			if (!more) {
				c.done = true;
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeFrame = frameCount + 1;
			c.resumeTime = wait == null ? 0f : Time.time + wait.seconds;
		}

		internal static void destroyAt(Object obj, float time) {
			destroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		private static void destroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if ((object)go == null) {
				Component c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			}
			destroyTree(go);
		}

		private static void destroyTree(GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) {
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children) {
				destroyTree(child.gameObject);
			}
		}
	}
}
