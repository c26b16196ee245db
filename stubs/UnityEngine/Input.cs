// Part of a plain stand-in for the Unity engine's API, written for this build: Input, whose touches, mouse
// and keys the host sets (Host.SetTouches, SetMouse, SetKey) for the frames to come.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static readonly bool[] s_Mouse = new bool[3], s_MouseBefore = new bool[3], s_MouseFrame = new bool[3];
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysBefore = new HashSet<KeyCode>(), s_KeysFrame = new HashSet<KeyCode>();

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) { return s_MouseFrame[button]; }
		public static bool GetMouseButtonDown(int button) { return s_MouseFrame[button] && !s_MouseBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !s_MouseFrame[button] && s_MouseBefore[button]; }
		public static bool GetKeyDown(KeyCode key) { return s_KeysFrame.Contains(key) && !s_KeysBefore.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
		/// <summary>
		/// Only "escape" is mapped by hand; every other name must parse as a KeyCode member name,
		/// ignoring case. Spaced names such as "left shift" and unknown names give KeyCode.None
		/// here, so the key never counts as pressed, where Unity throws an ArgumentException for a
		/// name it doesn't know.
		/// </summary>
		static KeyCode KeyOf(string name)
		{
			if (name == "escape") return KeyCode.Escape;
			return System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
		}

		// ---- set by the host ----
		internal static void SetTouches(Touch[] touches) { s_Touches = touches ?? new Touch[0]; }
		internal static void SetMouse(Vector3 position, int button, bool down) { mousePosition = position; if (button >= 0) s_Mouse[button] = down; }
		internal static void SetKey(KeyCode key, bool down) { if (down) s_Keys.Add(key); else s_Keys.Remove(key); }

		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++) s_MouseFrame[i] = s_Mouse[i];
			s_KeysFrame.Clear(); s_KeysFrame.UnionWith(s_Keys);
		}
		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++) s_MouseBefore[i] = s_MouseFrame[i];
			s_KeysBefore.Clear(); s_KeysBefore.UnionWith(s_KeysFrame);
		}
		internal static void Reset()
		{
			s_Touches = new Touch[0]; s_Keys.Clear(); s_KeysBefore.Clear(); s_KeysFrame.Clear();
			for (int i = 0; i < 3; i++) s_Mouse[i] = s_MouseBefore[i] = s_MouseFrame[i] = false;
			mousePosition = Vector3.zero;
		}
	}
}
