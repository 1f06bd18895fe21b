/*
 * Holds a base float plus a list of typed buffs and caches the buffed result. Every change to the
 * base or to the buff list recomputes finalValue through UpdateFinalValue, so Value is only a
 * cached read and the implicit float conversion returns that same number.
 */
using System;
using System.Collections.Generic;

namespace Logic.Buffs
{
    /// <summary>
    /// Pairs a buff's type with its amount. Both can be changed, but a change made after AddBuff
    /// does not reach the owner's cached value until some other BuffedFloat call runs
    /// UpdateFinalValue.
    /// </summary>
    public class BuffFloat
    {
        private BuffTypes buffType;
        public BuffTypes BuffType
        {
            get { return buffType; }
            set { buffType = value; }
        }

        private float value;
        public float Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public BuffFloat(BuffTypes buffType, float value)
        {
            this.buffType = buffType;
            this.value = value;
        }
    }

    public class BuffedFloat
    {
        private float value;
        /// <summary>
        /// value is the unbuffed base that IncValue, MulValue and SetValue act on; finalValue is
        /// the cached result.
        /// </summary>
        private float finalValue;

        private List<BuffFloat> buffs = new List<BuffFloat>();

        public BuffedFloat(float value)
        {
            this.value = value;
            UpdateFinalValue();
        }

        public float Value
        {
            get
            {
                return finalValue;
            }
        }

        /// <summary>
        /// These methods change only the base, and a SetValue buff still overrides it in the
        /// result. With base 10 and a Set 4 buff, IncValue(5) makes the base 15 but Value stays 4.
        /// </summary>
        public void IncValue(float value)
        {
            this.value += value;
            UpdateFinalValue();
        }

        public void MulValue(float value)
        {
            this.value *= value;
            UpdateFinalValue();
        }

        public void SetValue(float value)
        {
            this.value = value;
            UpdateFinalValue();
        }

        /// <summary>
        /// Duplicates are allowed: adding the same buff twice applies it twice, and RemoveBuff
        /// removes only the first occurrence.
        /// </summary>
        public void AddBuff(BuffFloat buff)
        {
            buffs.Add(buff);
            UpdateFinalValue();
        }

        /// <summary>
        /// Compares by reference, because BuffFloat does not override Equals.
        /// </summary>
        public bool HasBuff(BuffFloat buff)
        {
            return buffs.Contains(buff);
        }

        public void RemoveBuff(BuffFloat buff)
        {
            buffs.Remove(buff);
            UpdateFinalValue();
        }

        /// <summary>
        /// Fixed order: SetValue buffs replace the base, and the last one wins. Then all Additive
        /// buffs add, then Multiplicative buffs multiply. Base 10, Set 4, Inc 2, Mul 1.5 gives
        /// (4+2)*1.5 = 9. With no buffs, the base is returned.
        /// </summary>
        public void UpdateFinalValue()
        {
            finalValue = value;

            foreach (BuffFloat buff in buffs)
            {
                if (buff.BuffType == BuffTypes.SetValue)
                {
                    finalValue = buff.Value;
                }
            }

            foreach (BuffFloat buff in buffs)
            {
                if (buff.BuffType == BuffTypes.Additive)
                {
                    finalValue += buff.Value;
                }
            }

            foreach (BuffFloat buff in buffs)
            {
                if (buff.BuffType == BuffTypes.Multiplicative)
                {
                    finalValue *= buff.Value;
                }
            }
        }

        /// <summary>
        /// Compares only the final values, not the bases or the buff lists, so two different stacks
        /// that both give 9 are equal.
        /// </summary>
        public bool Equals(BuffedFloat other)
        {
            return Value == other.Value;
        }

        /// <summary>
        /// Lets a BuffedFloat be used wherever a float is expected; converting a null instance
        /// throws.
        /// </summary>
        public static implicit operator float(BuffedFloat value)
        {
            return value.Value;
        }
    }
}
