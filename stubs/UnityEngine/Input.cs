// Stand-in for UnityEngine.Input, Touch and TouchPhase (engine): the device state that the device stand-in set for this frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		static Vector3 mouse, lastFrameMouse;
		static Vector2 frameDelta;
		static float scroll;
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysTapped = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];

		// Device side: what the start program sets between frames.
		public static void SetMousePosition(Vector3 position) { mouse = new Vector3(position.x, position.y, 0f); }
		public static void SetMouseButton(int button, bool pressed) {
			if (pressed && !held[button]) down[button] = true;
			if (!pressed && held[button]) up[button] = true;
			held[button] = pressed;
		}
		// A button held through a simulated pointer drag, without the press and release edges that the
		// drag delivers itself.
		internal static void HoldMouseButton(int button, bool pressed) { held[button] = pressed; }
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed && keysHeld.Add(key)) keysDown.Add(key);
			if (!pressed && keysHeld.Remove(key)) keysUp.Add(key);
		}
		// A tap: down during the next frame, released at its end.
		public static void PressKey(KeyCode key) { SetKey(key, true); keysTapped.Add(key); }
		public static void SetScroll(float delta) { scroll = delta; }
		public static void SetTouches(params Touch[] touches) { touchList = touches ?? new Touch[0]; }

		// Frame hooks of the frame loop.
		internal static void BeginFrame() {
			frameDelta = new Vector2(mouse.x - lastFrameMouse.x, mouse.y - lastFrameMouse.y);
		}
		internal static void EndFrame() {
			for (int i = 0; i < 3; i++) { down[i] = false; up[i] = false; }
			keysDown.Clear(); keysUp.Clear();
			foreach (var k in keysTapped) if (keysHeld.Remove(k)) keysUp.Add(k);
			keysTapped.Clear();
			scroll = 0f;
			lastFrameMouse = mouse;
			frameDelta = Vector2.zero;
		}
		// Read by the OnGUI pass to build this frame's events.
		internal static bool MouseDownEdge(int b) { return down[b]; }
		internal static bool MouseUpEdge(int b) { return up[b]; }
		internal static Vector2 FrameDelta { get { return frameDelta; } }
		internal static float Scroll { get { return scroll; } }
		internal static IEnumerable<KeyCode> KeysDownThisFrame { get { return keysDown; } }
		internal static bool ControlHeld { get { return keysHeld.Contains(KeyCode.LeftControl) || keysHeld.Contains(KeyCode.RightControl); } }

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }

		/// <summary>
		/// The three buttons are fixed to these mouse buttons and keys here, whereas Unity reads
		/// them from the project's Input Manager settings.
		/// </summary>
		static int ButtonMouse(string name, out KeyCode key) {
			switch (name) {
				case "Fire1": key = KeyCode.LeftControl; return 0;
				case "Fire2": key = KeyCode.LeftAlt; return 1;
				case "Fire3": key = KeyCode.LeftShift; return 2;
			}
			throw new ArgumentException("Input Button " + name + " is not setup.");
		}
		public static bool GetButton(string buttonName) { KeyCode k; int b = ButtonMouse(buttonName, out k); return held[b] || keysHeld.Contains(k); }
		public static bool GetButtonDown(string buttonName) { KeyCode k; int b = ButtonMouse(buttonName, out k); return down[b] || keysDown.Contains(k); }
		public static bool GetButtonUp(string buttonName) { KeyCode k; int b = ButtonMouse(buttonName, out k); return up[b] || keysUp.Contains(k); }

		/// <summary>
		/// Only these three axes exist here, so default Unity axes such as Horizontal and Vertical
		/// throw. Unity reads axes and their settings from the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) {
			switch (axisName) {
				case "Mouse X": return frameDelta.x * 0.1f;
				case "Mouse Y": return frameDelta.y * 0.1f;
				case "Mouse ScrollWheel": return scroll;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		public static void ResetInputAxes() {
			for (int i = 0; i < 3; i++) { held[i] = false; down[i] = false; up[i] = false; }
			keysHeld.Clear(); keysDown.Clear(); keysUp.Clear(); keysTapped.Clear();
			scroll = 0f; frameDelta = Vector2.zero; lastFrameMouse = mouse;
		}

		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}
}
