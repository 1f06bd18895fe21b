// Stand-in for the engine: Input (keyboard keys pressed by the host or a test; the mouse stays still) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		RightShift = 303,
		LeftShift = 304
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Tapped = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_Current = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_Previous = new HashSet<KeyCode>();

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool GetKey(KeyCode key)
		{
			return s_Current.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Current.Contains(key) && !s_Previous.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !s_Current.Contains(key) && s_Previous.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		// Test and host hooks: a pressed key is down from the next frame until released; a tapped key for one frame.
		public static void PressKey(KeyCode key)
		{
			s_Held.Add(key);
		}

		public static void ReleaseKey(KeyCode key)
		{
			s_Held.Remove(key);
		}

		public static void TapKey(KeyCode key)
		{
			s_Tapped.Add(key);
		}

		internal static void BeginFrame()
		{
			HashSet<KeyCode> previous = s_Previous;
			s_Previous = s_Current;
			previous.Clear();
			previous.UnionWith(s_Held);
			previous.UnionWith(s_Tapped);
			s_Tapped.Clear();
			s_Current = previous;
		}

		internal static void ResetAll()
		{
			s_Held.Clear();
			s_Tapped.Clear();
			s_Current.Clear();
			s_Previous.Clear();
		}
	}
}
