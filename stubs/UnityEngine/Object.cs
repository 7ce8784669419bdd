// Stand-in for the Unity engine, not Unity itself: the base of every engine object.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		private string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// The copy's root gets the original's localPosition as its world position. Unity uses the
		/// original's world position, which differs when the original has a parent.
		/// </summary>
		public static Object Instantiate(Object original) {
			return copy(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return copy(original, true, position, rotation);
		}

		// Destroyed at the end of the frame, as in Unity.
		public static void Destroy(Object obj) {
			Engine.destroyAt(obj, Time.time);
		}

		public static void Destroy(Object obj, float t) {
			Engine.destroyAt(obj, Time.time + t);
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object obj) {
			return obj != null;
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		// Copies the whole tree: fresh components, public fields copied, references into the tree
		// pointed at the copy, then Awake on the copy.
		private static Object copy(Object original, bool place, Vector3 position, Quaternion rotation) {
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Engine.loading++;
			GameObject root;
			try {
				root = copyTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component) {
						copyFields(pair.Key, pair.Value, map);
					}
				}
			} finally {
				Engine.loading--;
			}
			if (place) {
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			if (Engine.loading == 0) {
				Engine.wakeTree(root);
			}
			return map[original];
		}

		private static GameObject copyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			foreach (Component c in source.components) {
				map[c] = c is Transform ? go.setTransform(c.GetType()) : go.AddComponent(c.GetType());
			}
			go.transform.SetParent(parent);
			foreach (Transform child in source.transform.children) {
				copyTree(child.gameObject, go.transform, map);
			}
			return go;
		}

		/// <summary>
		/// Only public fields are copied here, and a list or array is shared with the original.
		/// Unity also copies [SerializeField] private fields and gives the copy its own lists.
		/// </summary>
		private static void copyFields(Object from, Object to, Dictionary<Object, Object> map) {
			foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				object value = field.GetValue(from);
				Object reference = value as Object;
				if ((object)reference != null && map.ContainsKey(reference)) {
					value = map[reference];
				}
				field.SetValue(to, value);
			}
		}
	}
}
