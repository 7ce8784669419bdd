// Stand-in for the Unity engine, not Unity itself: an object of the scene or a prefab.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isPrefab;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			setTransform(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool active {
			get { return activeSelf; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
			if (value && Engine.loading == 0 && !isPrefab) {
				Engine.wakeTree(this);
			}
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) {
				return setTransform(type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			MonoBehaviour behaviour = c as MonoBehaviour;
			if (behaviour != null && Engine.loading == 0 && !isPrefab && activeInHierarchy) {
				Engine.wake(behaviour);
			}
			return c;
		}

		// A RectTransform takes the place of the plain Transform, keeping its place in the tree.
		internal Transform setTransform(Type type) {
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.owner = this;
			if (components.Count == 0) {
				components.Add(t);
				return t;
			}
			Transform old = transform;
			components[0] = t;
			t.localPosition = old.localPosition;
			t.rotation = old.rotation;
			t.localScale = old.localScale;
			t.children = old.children;
			foreach (Transform child in t.children) {
				child.parentTransform = t;
			}
			t.SetParent(old.parent);
			old.SetParent(null);
			return t;
		}

		/// <summary>
		/// A name containing a slash is compared whole here, whereas Unity reads it as a path
		/// through the tree.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.objects) {
				if (go.tag == tag && go.activeInHierarchy) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
