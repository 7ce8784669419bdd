// Stand-in for the Unity engine, not Unity itself: rays against colliders, rigidbody motion and
// trigger messages. Colliders are spheres and axis-aligned boxes; no gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics {
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// The nearest non-trigger collider; one that holds the ray's origin is not hit, as in Unity.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in colliders()) {
				float distance;
				// Triggers are skipped here, while Unity's rays hit them by default because
				// Physics.queriesHitTriggers starts true.
				if (!c.isTrigger && hits(c, ray, out distance) && distance <= maxDistance && (!found || distance < hitInfo.distance)) {
					found = true;
					hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.origin + ray.direction * distance };
				}
			}
			return found;
		}

		// Moves the rigidbodies, then sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to the
		// scripts on both objects of each pair that holds a trigger and lies in two object trees.
		internal static void step() {
			foreach (GameObject go in Engine.objects.ToArray()) {
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && !body.isKinematic && go.activeInHierarchy) {
					// Bodies move by velocity times the frame's deltaTime, not in Unity's separate
					// fixed steps, and solid colliders never push bodies apart here.
					go.transform.position += body.velocity * Time.deltaTime;
				}
			}
			// Sorted along z, each collider is paired only with those whose z extents overlap its own.
			Collider[] all = colliders().ToArray();
			float[] near = new float[all.Length];
			for (int i = 0; i < all.Length; i++) {
				near[i] = middle(all[i]).z - extent(all[i]);
			}
			Array.Sort(near, all);
			Vector3[] middles = new Vector3[all.Length];
			Transform[] roots = new Transform[all.Length];
			for (int i = 0; i < all.Length; i++) {
				middles[i] = middle(all[i]);
				roots[i] = all[i].transform;
				while (roots[i].parent != null) {
					roots[i] = roots[i].parent;
				}
			}
			HashSet<Collider> present = new HashSet<Collider>(all);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++) {
				float far = middles[i].z + extent(all[i]);
				for (int j = i + 1; j < all.Length && near[j] <= far; j++) {
					// Neither object needs a Rigidbody here. Unity sends trigger messages only
					// when at least one of the pair has one.
					if ((all[i].isTrigger || all[j].isTrigger) && roots[i] != roots[j] && overlap(all[i], middles[i], all[j], middles[j])) {
						Collider a = all[i].id < all[j].id ? all[i] : all[j], b = a == all[i] ? all[j] : all[i];
						now.Add((a, b));
						tell(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
					}
				}
			}
			foreach ((Collider a, Collider b) in touching) {
				if (!now.Contains((a, b)) && present.Contains(a) && present.Contains(b) && a != null && b != null) {
					tell(a, b, "OnTriggerExit");
				}
			}
			touching = now;
		}

		private static void tell(Collider a, Collider b, string message) {
			foreach (Component c in a.gameObject.components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.awoken) {
					m.send(message, b);
				}
			}
			foreach (Component c in b.gameObject.components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.awoken) {
					m.send(message, a);
				}
			}
		}

		private static List<Collider> colliders() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is Collider) {
							list.Add((Collider)c);
						}
					}
				}
			}
			return list;
		}

		private static Vector3 middle(Collider c) {
			return c.transform.position + c.center;
		}

		private static float extent(Collider c) {
			SphereCollider sphere = c as SphereCollider;
			return sphere != null ? sphere.radius : halfSize((BoxCollider)c).z;
		}

		/// <summary>
		/// Collider sizes ignore the transform's scale and rotation here. Unity scales both shapes
		/// and turns boxes with the object.
		/// </summary>
		private static Vector3 halfSize(BoxCollider box) {
			return box.size * 0.5f;
		}

		private static bool overlap(Collider a, Vector3 ma, Collider b, Vector3 mb) {
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null) {
				Vector3 d = ma - mb;
				return Vector3.Dot(d, d) <= (sa.radius + sb.radius) * (sa.radius + sb.radius);
			}
			if (sa != null || sb != null) {
				SphereCollider sphere = sa ?? sb;
				Vector3 p = sa != null ? ma : mb, m = sa != null ? mb : ma, h = halfSize((BoxCollider)(sa != null ? b : a));
				Vector3 nearest = new Vector3(Mathf.Clamp(p.x, m.x - h.x, m.x + h.x), Mathf.Clamp(p.y, m.y - h.y, m.y + h.y), Mathf.Clamp(p.z, m.z - h.z, m.z + h.z));
				return (nearest - p).magnitude <= sphere.radius;
			}
			Vector3 gap = ma - mb, ha = halfSize((BoxCollider)a), hb = halfSize((BoxCollider)b);
			return Mathf.Abs(gap.x) <= ha.x + hb.x && Mathf.Abs(gap.y) <= ha.y + hb.y && Mathf.Abs(gap.z) <= ha.z + hb.z;
		}

		private static bool hits(Collider c, Ray ray, out float distance) {
			distance = 0f;
			Vector3 m = middle(c);
			SphereCollider sphere = c as SphereCollider;
			if (sphere != null) {
				Vector3 oc = ray.origin - m;
				float b = Vector3.Dot(oc, ray.direction);
				float inside = Vector3.Dot(oc, oc) - sphere.radius * sphere.radius;
				float disc = b * b - inside;
				if (inside < 0 || disc < 0) {
					return false;
				}
				distance = -b - (float)Math.Sqrt(disc);
				return distance >= 0;
			}
			Vector3 h = halfSize((BoxCollider)c);
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, dir = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { m.x - h.x, m.y - h.y, m.z - h.z }, max = { m.x + h.x, m.y + h.y, m.z + h.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(dir[i]) < 1e-8f) {
					if (o[i] < min[i] || o[i] > max[i]) {
						return false;
					}
				} else {
					float t1 = (min[i] - o[i]) / dir[i], t2 = (max[i] - o[i]) / dir[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
			}
			distance = near;
			return near <= far && near >= 0;
		}
	}
}
