// Stand-in for the Unity engine, not Unity itself: a script, whose messages the engine calls by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Component {
		internal bool awoken;
		internal bool started;
		private static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.startCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			return Engine.startCoroutine(this, (IEnumerator)find(methodName, 0).Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Engine.coroutines) {
				if (c.owner == this && c.methodName == methodName) {
					c.done = true;
				}
			}
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, next = Time.time + time, rate = repeatRate });
		}

		// Calls a message by name, private ones too; an exception is logged and the frame goes on.
		internal void send(string methodName, object argument = null) {
			MethodInfo method = find(methodName, argument == null ? 0 : 1);
			if (method == null) {
				return;
			}
			try {
				method.Invoke(this, argument == null ? null : new object[] { argument });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		private MethodInfo find(string methodName, int parameters) {
			(Type, string, int) key = (GetType(), methodName, parameters);
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = GetType(); found == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == methodName && m.GetParameters().Length == parameters) {
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}
	}
}
