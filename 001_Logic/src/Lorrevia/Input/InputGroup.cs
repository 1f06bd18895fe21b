using System.Collections.Generic;

namespace Lorrevia.Input
{
    /// <summary>
    /// Inputs under integer codes; a code is held while any of its inputs is. InputManager updates
    /// the group once a frame once it is added.
    /// </summary>
    public class InputGroup
    {
        private Dictionary<int, List<ButtonInputState>> inputs = new Dictionary<int, List<ButtonInputState>>();
        private HashSet<int> down = new HashSet<int>();
        private HashSet<int> lastDown = new HashSet<int>();
        private HashSet<int> held = new HashSet<int>();
        private bool updated;

        public void AddInput<T>(int code, T input) where T : ButtonInputState
        {
            List<ButtonInputState> list;
            if (!inputs.TryGetValue(code, out list))
            {
                list = new List<ButtonInputState>();
                inputs.Add(code, list);
            }
            list.Add(input);
        }

        public bool IsPressed(int code)
        {
            return down.Contains(code) && !lastDown.Contains(code);
        }

        public bool IsReleased(int code)
        {
            return !down.Contains(code) && lastDown.Contains(code);
        }

        public bool GetButtonValue(int code)
        {
            return down.Contains(code);
        }

        /// <summary>
        /// A disabled group reads as nothing held, and a code held through it, or held before the
        /// group's first update, stays up until released.
        /// </summary>
        internal void Update(bool enabled)
        {
            HashSet<int> swap = lastDown;
            lastDown = down;
            down = swap;
            down.Clear();
            foreach (KeyValuePair<int, List<ButtonInputState>> pair in inputs)
            {
                foreach (ButtonInputState input in pair.Value)
                {
                    if (input.IsDown)
                    {
                        down.Add(pair.Key);
                        break;
                    }
                }
            }
            if (!enabled || !updated)
            {
                held.UnionWith(down);
            }
            updated = true;
            held.IntersectWith(down);
            down.ExceptWith(held);
        }
    }
}
