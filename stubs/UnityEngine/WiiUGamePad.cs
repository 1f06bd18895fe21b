// Stand-in for the engine's console module: the Wii U GamePad, the input device the host and the tests press.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum GamePadButton
	{
		A, B, X, Y, L, R, ZL, ZR, Plus, Minus, Up, Down, Left, Right, StickL, StickR
	}

	public static class WiiUGamePad
	{
		private static readonly HashSet<GamePadButton> s_Held = new HashSet<GamePadButton>();
		private static readonly HashSet<GamePadButton> s_Tapped = new HashSet<GamePadButton>();
		private static readonly HashSet<GamePadButton> s_Current = new HashSet<GamePadButton>();

		public static bool Connected { get; set; } = true;
		public static Vector2 LeftStick { get; private set; }
		public static Vector2 RightStick { get; private set; }

		public static bool GetButton(GamePadButton button)
		{
			return s_Current.Contains(button);
		}

		// Down from the next frame until Release.
		public static void Press(GamePadButton button)
		{
			s_Held.Add(button);
		}

		public static void Release(GamePadButton button)
		{
			s_Held.Remove(button);
		}

		// Down for one frame, then up.
		public static void Tap(GamePadButton button)
		{
			s_Tapped.Add(button);
		}

		public static void SetLeftStick(Vector2 value)
		{
			LeftStick = value;
		}

		public static void SetRightStick(Vector2 value)
		{
			RightStick = value;
		}

		// The motor runs until this time on the engine's clock; nothing shakes.
		public static float VibratingUntil { get; private set; }

		public static bool Vibrating
		{
			get { return Time.realtimeSinceStartup < VibratingUntil; }
		}

		public static void Vibrate(float seconds)
		{
			VibratingUntil = Time.realtimeSinceStartup + seconds;
		}

		public static void ResetAll()
		{
			s_Held.Clear();
			s_Tapped.Clear();
			s_Current.Clear();
			LeftStick = Vector2.zero;
			RightStick = Vector2.zero;
			VibratingUntil = 0f;
			Connected = true;
		}

		// Called once at the start of each frame: what is held or tapped is down for this frame.
		internal static void BeginFrame()
		{
			s_Current.Clear();
			s_Current.UnionWith(s_Held);
			s_Current.UnionWith(s_Tapped);
			s_Tapped.Clear();
		}
	}
}
