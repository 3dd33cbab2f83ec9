// Unity engine stand-in: Input, KeyCode, Touch and TouchPhase (the host sets what the device gives).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		LeftShift = 304
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>
	/// Only fingerId, position and phase exist here; Unity's Touch also has deltaPosition,
	/// deltaTime, tapCount and more.
	/// </summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static bool[] mouseHeld = new bool[3], mouseNow = new bool[3], mouseBefore = new bool[3];
		static Touch[] touches = new Touch[0];
		static Vector3 mouse, accel;

		public static bool GetKey(KeyCode key) { return now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseNow[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseNow[button] && !mouseBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !mouseNow[button] && mouseBefore[button]; }
		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in now) if (!before.Contains(k)) return true;
				return GetMouseButtonDown(0) || GetMouseButtonDown(1) || GetMouseButtonDown(2);
			}
		}
		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get { return accel; } }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// Host side (not Unity API): the device's state, read by the next frame.
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetMouseButton(int button, bool down) { mouseHeld[button] = down; }
		public static void SetMousePosition(Vector3 position) { mouse = position; }
		// As Unity simulates the mouse from touches, the mouse goes to the first touch.
		public static void SetTouches(params Touch[] t) { touches = t; if (t.Length > 0) mouse = t[0].position; }
		public static void SetAcceleration(Vector3 a) { accel = a; }

		internal static void NextFrame()
		{
			before = now;
			now = new HashSet<KeyCode>(held);
			mouseBefore = mouseNow;
			mouseNow = (bool[])mouseHeld.Clone();
		}

		internal static void Reset()
		{
			held.Clear(); now.Clear(); before.Clear();
			mouseHeld = new bool[3]; mouseNow = new bool[3]; mouseBefore = new bool[3];
			touches = new Touch[0];
			mouse = accel = Vector3.zero;
		}
	}
}
