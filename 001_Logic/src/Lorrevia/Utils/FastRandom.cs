using System;
using System.Collections.Generic;

namespace Lorrevia.Utils
{
    /// <summary>
    /// Seeded random source. The whole state is CurrentSeed, so new FastRandom(r.CurrentSeed)
    /// repeats what r draws from that point on.
    /// </summary>
    public class FastRandom
    {
        private int seed;

        public FastRandom(int seed)
        {
            this.seed = seed;
        }

        public int CurrentSeed
        {
            get { return seed; }
        }

        /// <summary>
        /// Advances the state and returns a value in 0..int.MaxValue.
        /// </summary>
        public int Next()
        {
            return (int)(NextUInt() >> 1);
        }

        /// <summary>
        /// 0 to max - 1; 0 when max is 0 or less.
        /// </summary>
        public int Next(int max)
        {
            if (max <= 0)
            {
                return 0;
            }
            return (int)(NextDouble() * max);
        }

        /// <summary>
        /// min to max - 1 (the upper bound is exclusive); min when max is not above it.
        /// </summary>
        public int Next(int min, int max)
        {
            return min + Next(max - min);
        }

        public float NextFloat()
        {
            return (float)NextDouble();
        }

        public float NextFloat(float max)
        {
            return (float)(NextDouble() * max);
        }

        public float NextFloat(float min, float max)
        {
            return (float)(min + NextDouble() * (max - min));
        }

        public bool NextBool()
        {
            return (NextUInt() & 0x80000000u) != 0;
        }

        public int NextSign()
        {
            return NextBool() ? 1 : -1;
        }

        /// <summary>
        /// True with the given probability (0 never, 1 always).
        /// </summary>
        public bool RollDice(float probability)
        {
            return NextDouble() < probability;
        }

        /// <summary>
        /// Draws count times, to move the state away from a seed made of close numbers.
        /// </summary>
        public void Randomize(int count)
        {
            for (int i = 0; i < count; i++)
            {
                NextUInt();
            }
        }

        /// <summary>
        /// default(T) when the list is empty.
        /// </summary>
        public T PickOne<T>(IList<T> list)
        {
            if (list == null || list.Count == 0)
            {
                return default(T);
            }
            return list[Next(list.Count)];
        }

        /// <summary>
        /// Keeps count random elements of the list, in their order, and removes the rest.
        /// </summary>
        public void Pick<T>(List<T> list, int count)
        {
            while (list.Count > Math.Max(0, count))
            {
                list.RemoveAt(Next(list.Count));
            }
        }

        /// <summary>
        /// Adds count different elements of the list to result (all of them when the list is
        /// shorter).
        /// </summary>
        public void Pick<T>(IList<T> list, int count, List<T> result)
        {
            List<T> candidates = new List<T>(list);
            for (int i = 0; i < count && candidates.Count > 0; i++)
            {
                int index = Next(candidates.Count);
                result.Add(candidates[index]);
                candidates.RemoveAt(index);
            }
        }

        /// <summary>
        /// Picks one value with a chance proportional to its weight; default(T) when no weight is
        /// above 0.
        /// </summary>
        public T RandomSelect<T>(List<KeyValuePair<float, T>> list)
        {
            float total = 0f;
            foreach (var pair in list)
            {
                if (pair.Key > 0f)
                {
                    total += pair.Key;
                }
            }
            if (total <= 0f)
            {
                return default(T);
            }

            float roll = NextFloat(total);
            T last = default(T);
            foreach (var pair in list)
            {
                if (pair.Key <= 0f)
                {
                    continue;
                }
                last = pair.Value;
                if (roll < pair.Key)
                {
                    return pair.Value;
                }
                roll -= pair.Key;
            }
            return last;
        }

        public List<T> RandomSelect<T>(List<KeyValuePair<float, T>> list, int count, bool allowRepeat)
        {
            List<T> result = new List<T>(Math.Max(0, count));
            RandomSelect(list, count, allowRepeat, result);
            return result;
        }

        /// <summary>
        /// Adds count weighted picks to result. Without repeats, values already in result (from
        /// this call or an earlier one) are not picked again, and fewer than count are added when
        /// the candidates run out.
        /// </summary>
        public void RandomSelect<T>(List<KeyValuePair<float, T>> list, int count, bool allowRepeat, List<T> result)
        {
            List<KeyValuePair<float, T>> candidates = new List<KeyValuePair<float, T>>(list.Count);
            for (int i = 0; i < count; i++)
            {
                candidates.Clear();
                foreach (var pair in list)
                {
                    if (pair.Key > 0f && (allowRepeat || !result.Contains(pair.Value)))
                    {
                        candidates.Add(pair);
                    }
                }
                if (candidates.Count == 0)
                {
                    return;
                }
                result.Add(RandomSelect(candidates));
            }
        }

        public void Shuffle<T>(IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Next(i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }

        private uint NextUInt()
        {
            // LCG step on the state; the output goes through a mixer so low bits are usable too.
            seed = unchecked(seed * 1103515245 + 12345);
            uint x = (uint)seed;
            x ^= x >> 16;
            x = unchecked(x * 0x7feb352du);
            x ^= x >> 15;
            x = unchecked(x * 0x846ca68bu);
            x ^= x >> 16;
            return x;
        }

        private double NextDouble()
        {
            return NextUInt() / 4294967296.0;
        }
    }
}
