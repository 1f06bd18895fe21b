/*
 * Keeps a number between 0 and a maximum and raises events on every assignment: value-change
 * always, max-out once the maximum is reached, and empty at or below 0. LimitedFloat and
 * LimitedFloat2 clamp through GameMath.Clamp as they store, while LimitedInt stores the raw int
 * and clamps only when read, so Remainder can report overshoot. Setting MaxValue reassigns the
 * current value, so the events fire again.
 */
using System;
using UnityEngine;

namespace Lorrevia.Utils
{
    public class LimitedFloat : IEquatable<LimitedFloat>
    {
        /// <summary>
        /// Starting each event with an empty delegate lets the setters invoke it without a null
        /// check, even when nobody has subscribed.
        /// </summary>
        public event Action<float> OnValueChange = delegate { };
        public event Action<float> OnMaxOut = delegate { };
        public event Action<float> OnEmpty = delegate { };

        private float maxValue;
        private float value;

        /// <summary>
        /// The raw value is stored first and MaxValue is assigned second, because the MaxValue
        /// setter re-runs Value against the new maximum. LimitedFloat(15, 10) is therefore clamped
        /// against 10.
        /// </summary>
        public LimitedFloat(int value, int maxValue)
        {
            this.value = value;
            MaxValue = maxValue;
        }

        public LimitedFloat(int maxValue)
        {
            value = maxValue;
            MaxValue = maxValue;
        }

        public float MaxValue
        {
            get { return maxValue; }
            set
            {
                // A negative maximum is flipped, so -5 becomes 5. Reassigning Value afterwards
                // re-clamps the stored value and raises the events again.
                maxValue = Math.Abs(value);
                Value = this.value;
            }
        }
        public float Value
        {
            get { return value; }
            set
            {
                this.value = GameMath.Clamp(0, maxValue, value);

                OnValueChange(this.value);

                if (IsMaxedOut)
                    OnMaxOut(this.value);
                // Both checks run after the change event. A maximum of 0 with a value of 0 raises
                // max-out and empty in the same set.
                if (this.value <= 0)
                    OnEmpty(this.value);
            }
        }

        public float Progress
        {
            get
            {
                // With value 3 and maximum 4 this is 0.75. A maximum of 0 leaves the value at 0
                // and gives 0/0, which is NaN for floats.
                return value / maxValue;
            }
        }

        public bool IsMaxedOut
        {
            get
            {
                return value >= maxValue;
            }
        }

        public void Reset()
        {
            Value = 0;
        }

        public void MaxOut()
        {
            Value = MaxValue;
        }

        /// <summary>
        /// Only the current values are compared, so instances with different maxima but equal
        /// values count as equal.
        /// </summary>
        public bool Equals(LimitedFloat other)
        {
            return this.value == other.value;
        }

        public static implicit operator float(LimitedFloat value)
        {
            return value.Value;
        }
    }

    public class LimitedFloat2 : IEquatable<LimitedFloat2>
    {
        public event Action<float> OnValueChange = delegate { };
        public event Action<float> OnMaxOut = delegate { };
        public event Action<float> OnEmpty = delegate { };

        private int maxValue;
        private float value;

        public LimitedFloat2(int value, int maxValue)
        {
            this.value = value;
            MaxValue = maxValue;
        }

        public LimitedFloat2(int maxValue)
        {
            value = maxValue;
            MaxValue = maxValue;
        }

        public int MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = Math.Abs(value);
                Value = this.value;
            }
        }
        public float Value
        {
            get { return value; }
            set
            {
                this.value = GameMath.Clamp(0, maxValue, value);

                OnValueChange(this.value);

                if (IsMaxedOut)
                    OnMaxOut(this.value);
                if (this.value <= 0)
                    OnEmpty(this.value);
            }
        }
        public float Progress
        {
            get
            {
                return value / (float)maxValue;
            }
        }

        public bool IsMaxedOut
        {
            get
            {
                return value >= maxValue;
            }
        }

        public void Reset()
        {
            Value = 0;
        }

        public void MaxOut()
        {
            Value = MaxValue;
        }

        public bool Equals(LimitedFloat2 other)
        {
            return this.value == other.value;
        }

        public static implicit operator float(LimitedFloat2 value)
        {
            return value.Value;
        }
    }

    /// <summary>
    /// class for dealing with limited values such as used for ammo magazines and health
    /// </summary>
    public class LimitedInt : IEquatable<LimitedInt>
    {
        public event Action<int> OnValueChange = delegate { };
        public event Action<int> OnMaxOut = delegate { };
        public event Action<int> OnEmpty = delegate { };

        private int maxValue;
        private int value;

        public LimitedInt(int value, int maxValue)
        {
            this.value = value;
            MaxValue = maxValue;
        }

        public LimitedInt(int maxValue)
        {
            value = maxValue;
            MaxValue = maxValue;
        }

        /// <summary>
        /// Value is stored unclamped, so this reports how far it ran past the maximum. Raw 13
        /// against a maximum of 10 gives 3, and anything at or under the maximum gives 0.
        /// </summary>
        public int Remainder
        {
            get { return Mathf.Max(0, value - MaxValue); }
        }

        public int MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = Math.Abs(value);
                Value = this.value;
            }
        }

        public int Value
        {
            // Every read passes the stored value through GameMath.Clamp with bounds 0 and
            // maxValue, even though the setter stores it unchanged.
            get { return GameMath.Clamp(0, maxValue, value); }
            set
            {
                this.value = value;

                OnValueChange(Value);

                if (IsMaxedOut)
                    OnMaxOut(Value);
                // This tests the raw value, so an assignment such as -4 still raises empty and
                // passes the clamped value.
                if (this.value <= 0)
                    OnEmpty(Value);
            }
        }

        public float Progress
        {
            get
            {
                // The float cast avoids integer division, so 3 of 4 gives 0.75 rather than 0.
                return Value / (float)maxValue;
            }
        }

        public bool IsMaxedOut
        {
            get
            {
                return Value >= maxValue;
            }
        }

        public void Reset()
        {
            Value = 0;
        }

        public void MaxOut()
        {
            Value = MaxValue;
        }

        public bool Equals(LimitedInt other)
        {
            return this.Value == other.value;
        }

        public static implicit operator int(LimitedInt value)
        {
            return value.Value;
        }
    }

}
