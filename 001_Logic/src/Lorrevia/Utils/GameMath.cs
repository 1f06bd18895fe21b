using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Lorrevia.Utils
{
    /// <summary>
    /// Shared random source, clamping, vector and angle helpers (angles in radians) and number
    /// formatting. Texts use the invariant culture.
    /// </summary>
    public static class GameMath
    {
        /// <summary>
        /// Directions of doors and grid steps: 0 right, 1 up, 2 left, 3 down. Both spellings are
        /// used by the code.
        /// </summary>
        public enum Direction
        {
            Right = 0,
            Up = 1,
            Left = 2,
            Down = 3,
            RIGHT = Right,
            UP = Up,
            LEFT = Left,
            DOWN = Down
        }

        /// <summary>
        /// Seeded, so runs repeat; tests and the stage may replace it.
        /// </summary>
        public static FastRandom Random = new FastRandom(20150701);

        /// <summary>
        /// When max is below min, min wins.
        /// </summary>
        public static int Clamp(int min, int max, int value)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        public static float Clamp(float min, float max, float value)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// Inclusive at both ends.
        /// </summary>
        public static bool Between(float min, float max, float value)
        {
            return value >= min && value <= max;
        }

        public static bool InsideBounds(Int2 min, Int2 max, Int2 position)
        {
            return position.x >= min.x && position.x <= max.x && position.y >= min.y && position.y <= max.y;
        }

        public static string IntToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string IntToString(int value, string format)
        {
            return value.ToString(format, CultureInfo.InvariantCulture);
        }

        public static string FloatToString(float value)
        {
            return FloatToString(value, "0.##");
        }

        public static string FloatToString(float value, string format)
        {
            return value.ToString(format, CultureInfo.InvariantCulture);
        }

        public static string DateToString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static void AppendNumber(this StringBuilder builder, int value)
        {
            builder.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public static T PickOne<T>(this IList<T> list)
        {
            return Random.PickOne(list);
        }

        public static void Pick<T>(List<T> list, int count)
        {
            Random.Pick(list, count);
        }

        public static void Pick<T>(IList<T> list, int count, List<T> result)
        {
            Random.Pick(list, count, result);
        }

        public static T RandomSelect<T>(List<KeyValuePair<float, T>> list)
        {
            return Random.RandomSelect(list);
        }

        public static void Shuffle<T>(IList<T> list)
        {
            Random.Shuffle(list);
        }

        public static Vector2 VectorFromAngle(float angle)
        {
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        }

        public static Vector2 VectorFromAngle(float angle, float length)
        {
            return VectorFromAngle(angle) * length;
        }

        public static float VectorAngle(this Vector2 vector)
        {
            return Mathf.Atan2(vector.y, vector.x);
        }

        public static float RandomAngle()
        {
            return Random.NextFloat(0f, Mathf.PI * 2f);
        }

        /// <summary>
        /// Uniform over the unit disc.
        /// </summary>
        public static Vector2 RandomPointInCircle()
        {
            return VectorFromAngle(RandomAngle(), Mathf.Sqrt(Random.NextFloat()));
        }

        /// <summary>
        /// A random direction of length 1.
        /// </summary>
        public static Vector3 RandomVector3()
        {
            float z = Random.NextFloat(-1f, 1f);
            Vector2 xy = VectorFromAngle(RandomAngle(), Mathf.Sqrt(1f - z * z));
            return new Vector3(xy.x, xy.y, z);
        }

        /// <summary>
        /// Unit normal of the line from 'from' to 'to': its direction turned a quarter to the left.
        /// </summary>
        public static Vector2 Normal(Vector2 to, Vector2 from)
        {
            Vector2 d = (to - from).normalized;
            return new Vector2(-d.y, d.x);
        }

        public static Vector2 VectorSetLength(Vector2 vector, float length)
        {
            return vector.normalized * length;
        }

        public static Vector2 _XZ(this Vector3 vector)
        {
            return new Vector2(vector.x, vector.z);
        }

        /// <summary>
        /// Where a projectile fired now from origin at speed meets a target moving at a constant
        /// velocity; the target's position when no interception is possible.
        /// </summary>
        public static Vector2 InterceptPoint(Vector2 targetPosition, Vector2 targetSpeed, Vector2 origin, float projectileSpeed)
        {
            Vector2 d = targetPosition - origin;
            float a = Vector2.Dot(targetSpeed, targetSpeed) - projectileSpeed * projectileSpeed;
            float b = 2f * Vector2.Dot(d, targetSpeed);
            float c = Vector2.Dot(d, d);
            float t = -1f;
            if (Mathf.Abs(a) < 1e-6f)
            {
                if (Mathf.Abs(b) > 1e-6f)
                {
                    t = -c / b;
                }
            }
            else
            {
                float disc = b * b - 4f * a * c;
                if (disc >= 0f)
                {
                    float root = Mathf.Sqrt(disc);
                    float t1 = (-b - root) / (2f * a);
                    float t2 = (-b + root) / (2f * a);
                    t = Mathf.Min(t1, t2) > 0f ? Mathf.Min(t1, t2) : Mathf.Max(t1, t2);
                }
            }
            if (t <= 0f)
            {
                return targetPosition;
            }
            return targetPosition + targetSpeed * t;
        }
    }
}
