/*
 * Integer 2D grid cell with value equality. Equals, == and GetHashCode all compare both
 * coordinates, so a cell works as a dictionary or set key. Min and Max combine per component,
 * which gives the corners of a bounding box from two cells. RotateCCW and RotateCW turn offsets by
 * quarter turns about the origin. ToString writes the "x,y" text.
 */
using System;

namespace Lorrevia.Utils
{
    /// <summary>
    /// Integer grid cell; y grows upwards (Direction.Up is +y).
    /// </summary>
    public struct Int2 : IEquatable<Int2>
    {
        public int x;
        public int y;

        /// <summary>
        /// Zero is also what XDocHelper.ParseInt2Attribute returns for an absent or malformed
        /// attribute.
        /// </summary>
        public static readonly Int2 Zero = new Int2(0, 0);
        public static readonly Int2 UnitX = new Int2(1, 0);
        public static readonly Int2 Right = new Int2(1, 0);
        /// <summary>
        /// Down is -y because y grows upwards; Right and UnitX are the same cell.
        /// </summary>
        public static readonly Int2 Down = new Int2(0, -1);

        public Int2(int value)
        {
            x = value;
            y = value;
        }

        public Int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static Int2 Min(Int2 a, Int2 b)
        {
            return new Int2(Math.Min(a.x, b.x), Math.Min(a.y, b.y));
        }

        public static Int2 Max(Int2 a, Int2 b)
        {
            return new Int2(Math.Max(a.x, b.x), Math.Max(a.y, b.y));
        }

        /// <summary>
        /// Turns by quarterTurns times 90 degrees counter-clockwise; negative counts turn clockwise.
        /// </summary>
        public static Int2 RotateCCW(Int2 value, int quarterTurns)
        {
            // The double modulo maps any count, negative ones included, into 0..3. For -1: -1 % 4
            // is -1 in C#, plus 4 is 3, and % 4 keeps 3, which is one clockwise quarter turn.
            // Multiples of 4 fall to default and return the value unchanged.
            switch (((quarterTurns % 4) + 4) % 4)
            {
                // Example: (1,0) turned once becomes (0,1), so right turns to up.
                case 1: return new Int2(-value.y, value.x);
                case 2: return new Int2(-value.x, -value.y);
                case 3: return new Int2(value.y, -value.x);
                default: return value;
            }
        }

        public static Int2 RotateCW(Int2 value, int quarterTurns)
        {
            return RotateCCW(value, -quarterTurns);
        }

        public static Int2 operator +(Int2 a, Int2 b)
        {
            return new Int2(a.x + b.x, a.y + b.y);
        }

        public static Int2 operator -(Int2 a, Int2 b)
        {
            return new Int2(a.x - b.x, a.y - b.y);
        }

        public static bool operator ==(Int2 a, Int2 b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Int2 a, Int2 b)
        {
            return !(a == b);
        }

        public bool Equals(Int2 other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is Int2 && this == (Int2)obj;
        }

        public override int GetHashCode()
        {
            // Each coordinate is multiplied by a large constant before the XOR, so mirrored cells
            // such as (1,0) and (0,1) get different hashes. A product may wrap around, which only
            // changes the hash.
            return x * 73856093 ^ y * 19349663;
        }

        /// <summary>
        /// "x,y", the form XDocHelper writes and parses.
        /// </summary>
        public override string ToString()
        {
            // This is the same text SetInt2Attribute builds, so ParseInt2Attribute reads it back:
            // (-3,4) gives "-3,4".
            return x + "," + y;
        }
    }
}
