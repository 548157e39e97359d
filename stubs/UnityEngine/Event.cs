// Stand-in for UnityEngine.Event, EventType and KeyCode (engine): the event of the current OnGUI pass.
using System;

namespace UnityEngine {
	public enum EventType {
		MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12,
		repaint = 7
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		LeftCommand = 310, RightCommand = 309,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public sealed class Event {
		static Event currentEvent;
		public static Event current { get { return currentEvent; } internal set { currentEvent = value; } }

		public EventType type;
		public int button;
		public KeyCode keyCode;
		internal Vector2 delta;
		public bool control;
		// Position in screen GUI space (y down); mousePosition gives it in the space of the current group.
		internal Vector2 screenMouse;

		public Vector2 mousePosition {
			get { return GUI.ScreenToLocal(screenMouse); }
			set { screenMouse = GUI.LocalToScreen(value); }
		}

		/// <summary>
		/// This stub marks any event used; Unity logs an error when Use is called on a Layout or
		/// Repaint event.
		/// </summary>
		public void Use() { type = EventType.Used; }
	}
}
