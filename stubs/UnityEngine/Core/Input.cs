// Engine stand-in (not Unity): Input, a state the host sets (mouse, touches, keys, scroll); down/up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Began and Moved exist here; Unity also has Stationary, Ended and Canceled.
	/// </summary>
	public enum TouchPhase { Began = 0, Moved = 1 }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			this.fingerId = fingerId; this.position = position; this.deltaPosition = deltaPosition; this.phase = phase;
		}
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public static class Input
	{
		internal static Vector3 s_MousePosition;
		internal static bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
		internal static Touch[] s_Touches = new Touch[0];
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>();
		internal static float s_Scroll;
		internal static HashSet<KeyCode> s_ReleaseAfterFrame = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_Held[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_Down[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_Up[button]; }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		/// <summary>
		/// Every other axis reads 0 here, Horizontal and Vertical included, while Unity reads those
		/// from the keys and throws for a name that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? s_Scroll : 0f; }

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down) { if (s_Keys.Add(key)) s_KeysDown.Add(key); }
			else s_Keys.Remove(key);
		}

		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) s_Down[i] = s_Up[i] = false;
			s_KeysDown.Clear();
			foreach (KeyCode k in s_ReleaseAfterFrame) SetKey(k, false);
			s_ReleaseAfterFrame.Clear();
			s_Scroll = 0f;
		}

		internal static void Reset()
		{
			EndFrame();
			for (int i = 0; i < 3; i++) s_Held[i] = false;
			s_Keys.Clear();
			s_Touches = new Touch[0];
			s_MousePosition = Vector3.zero;
		}
	}
}
