// Stand-in for the engine: Random (seedable global generator).
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int s_Seed;
		private static uint s_State = 0x9E3779B9u;

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_State = (uint)value * 747796405u + 2891336453u;
				if (s_State == 0)
					s_State = 0x9E3779B9u;
			}
		}

		/// <summary>
		/// A given seed yields other numbers than Unity, whose generator is Xorshift128 rather than
		/// this 32-bit xorshift.
		/// </summary>
		private static uint NextUInt()
		{
			// xorshift32
			uint x = s_State;
			x ^= x << 13;
			x ^= x >> 17;
			x ^= x << 5;
			s_State = x;
			return x;
		}

		// In [0, 1].
		public static float value
		{
			get { return (NextUInt() >> 8) / 16777215f; }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// max is exclusive (returns min when max <= min).
		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return min + (int)(NextUInt() % (uint)(max - min));
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Range(0f, Mathf.PI * 2f);
				float r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(angle) * r, Mathf.Sin(angle) * r);
			}
		}

		public static Quaternion rotation
		{
			get
			{
				float u1 = value, u2 = Range(0f, Mathf.PI * 2f), u3 = Range(0f, Mathf.PI * 2f);
				float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
				return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
			}
		}
	}
}
