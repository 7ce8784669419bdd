// Stand-in for the Unity engine, not Unity itself: the player's input, which the host sets for the
// next frame. Presses, releases, axes and buttons last one frame; held buttons and keys last until
// released.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		public static Vector3 mousePosition;
		private static bool[] down = new bool[3], held = new bool[3], up = new bool[3];
		private static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static Dictionary<string, float> axes = new Dictionary<string, float>();
		private static HashSet<string> buttons = new HashSet<string>();

		public static bool GetMouseButtonDown(int button) {
			return down[button];
		}

		public static bool GetMouseButton(int button) {
			return held[button];
		}

		public static bool GetMouseButtonUp(int button) {
			return up[button];
		}

		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}

		public static float GetAxis(string axisName) {
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetButtonDown(string buttonName) {
			return buttons.Contains(buttonName);
		}

		public static void PressMouseButton(int button) {
			down[button] = true;
			held[button] = true;
		}

		public static void ReleaseMouseButton(int button) {
			up[button] = true;
			held[button] = false;
		}

		public static void SetKey(KeyCode key, bool isHeld) {
			if (isHeld) {
				keys.Add(key);
			} else {
				keys.Remove(key);
			}
		}

		public static void SetAxis(string axisName, float value) {
			axes[axisName] = value;
		}

		public static void PressButton(string buttonName) {
			buttons.Add(buttonName);
		}

		// What lasts one frame ends with it.
		internal static void reset() {
			down = new bool[3];
			up = new bool[3];
			axes.Clear();
			buttons.Clear();
		}
	}
}
