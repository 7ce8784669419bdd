// Stand-in for the Unity engine, not Unity itself: a camera that looks straight down from its
// transform, screen x along the world's x and screen y along the world's z.
using System;

namespace UnityEngine {
	public class Camera : Component {
		public float fieldOfView = 60f;

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Rect pixelRect {
			get { return new Rect(0f, 0f, Screen.width, Screen.height); }
		}

		// World units per half screen height, one unit below the camera.
		private float spread() {
			return (float)Math.Tan(fieldOfView * Math.PI / 360.0) / (Screen.height / 2f);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float s = spread();
			return new Ray(transform.position, new Vector3((position.x - Screen.width / 2f) * s, -1f, (position.y - Screen.height / 2f) * s));
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 camera = transform.position;
			float depth = camera.y - position.y;
			float s = spread() * depth;
			return new Vector3(Screen.width / 2f + (position.x - camera.x) / s, Screen.height / 2f + (position.z - camera.z) / s, depth);
		}
	}
}
