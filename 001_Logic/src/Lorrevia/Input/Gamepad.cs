/*
 * Keeps each controller's buttons, triggers and sticks as filled by GamepadManager.Instance in
 * UpdateStatus, along with copies from the previous update, so the press and release checks can
 * compare the two. The pads list grows to PadCount and never shrinks. Any index outside it is
 * answered by one shared pad that always reads as disconnected with everything up. The static
 * queries resolve a list of indices, check each pad in order and return at the first match.
 * UpdateStatus has to run once per frame before any query, or the edges compare stale state.
 */
using System.Collections.Generic;
using Lorrevia.Input.Controller;
using UnityEngine;

namespace Lorrevia.Input
{
    /// <summary>
    /// State of one controller as read by UpdateStatus once a frame, with the previous frame's to
    /// tell presses and releases. The static methods take the pads to look at; an empty list
    /// means every pad.
    /// </summary>
    public class Gamepad
    {
        /// <summary>
        /// A stick or trigger past this counts as pressed.
        /// </summary>
        private const float Threshold = 0.5f;

        /// <summary>
        /// Entries are only ever added, so an index stays usable after its controller goes away. It
        /// then reads as disconnected, with its state cleared.
        /// </summary>
        private static List<Gamepad> pads = new List<Gamepad>();
        /// <summary>
        /// Returned for out-of-range indices. UpdateStatus never touches it, so its arrays stay all
        /// false or zero and Connected stays false.
        /// </summary>
        private static Gamepad disconnected = new Gamepad();

        /// <summary>
        /// Read only by VibrateFor. When it is false, rumble requests return before reaching the
        /// manager.
        /// </summary>
        public static bool VibrationEnabled = true;

        private bool connected;
        /// <summary>
        /// Sized by Buttons.ERROR, the count of real buttons, so each real button's int value is
        /// its index. ERROR's own index is one past the end, so callers must not pass it to IsDown
        /// or WasPressed.
        /// </summary>
        private bool[] buttons = new bool[(int)Buttons.ERROR];
        private bool[] lastButtons = new bool[(int)Buttons.ERROR];
        /// <summary>
        /// Indexed by (int)Trigger, so 0 is the left trigger and 1 the right. The stick arrays are
        /// indexed by (int)Stick in the same way.
        /// </summary>
        private float[] triggers = new float[2];
        private float[] lastTriggers = new float[2];
        private Vector2[] sticks = new Vector2[2];
        private Vector2[] lastSticks = new Vector2[2];

        public bool Connected
        {
            get { return connected; }
        }

        public bool IsDown(Buttons button)
        {
            return buttons[(int)button];
        }

        public bool WasPressed(Buttons button)
        {
            // True only on the single update where the button went from up to down. A button held
            // for ten frames gives true on the first of them alone.
            return buttons[(int)button] && !lastButtons[(int)button];
        }

        public float GetTrigger(Trigger trigger)
        {
            return triggers[(int)trigger];
        }

        public Vector2 GetStick(Stick stick)
        {
            return sticks[(int)stick];
        }

        public bool IsStickDown(Stick stick, StickDirection direction)
        {
            // Tests one axis against the 0.5 threshold. For example, a stick at (0.3, 0.6) is down
            // for UP but not for RIGHT.
            return InDirection(sticks[(int)stick], direction);
        }

        /// <summary>
        /// A disconnected pad for indices that name no controller.
        /// </summary>
        public static Gamepad Instance(GamepadIndex index)
        {
            // Negative indices and indices at or past pads.Count get the disconnected pad instead
            // of throwing.
            int i = (int)index;
            return i >= 0 && i < pads.Count ? pads[i] : disconnected;
        }

        public static void UpdateStatus()
        {
            GamepadManager manager = GamepadManager.Instance;
            // With no manager, count is 0. Every pad already in the list is then skipped by Read
            // and cleared as disconnected.
            int count = manager != null ? manager.PadCount : 0;
            // Only grows; a later drop in PadCount leaves the extra pads in place.
            while (pads.Count < count)
            {
                pads.Add(new Gamepad());
            }
            for (int i = 0; i < pads.Count; i++)
            {
                Gamepad pad = pads[i];
                // The current state must be copied into the last arrays before Read overwrites it.
                // Copying after Read would make last equal to current, and every edge check would
                // return false.
                System.Array.Copy(pad.buttons, pad.lastButtons, pad.buttons.Length);
                System.Array.Copy(pad.triggers, pad.lastTriggers, pad.triggers.Length);
                System.Array.Copy(pad.sticks, pad.lastSticks, pad.sticks.Length);
                // Short-circuits, so Read is never called for i >= count. Because count is above 0
                // only when manager is non-null, this also keeps manager from being null here. If
                // PadCount drops from 4 to 2, pads 2 and 3 keep their objects but read as
                // disconnected.
                pad.connected = i < count && manager.Read(i, pad.buttons, pad.triggers, pad.sticks);
                if (!pad.connected)
                {
                    // Clearing makes a disconnect look like releasing everything. A button held at
                    // that moment is still set in lastButtons, so ButtonReleased reports it on
                    // this same update.
                    System.Array.Clear(pad.buttons, 0, pad.buttons.Length);
                    System.Array.Clear(pad.triggers, 0, pad.triggers.Length);
                    System.Array.Clear(pad.sticks, 0, pad.sticks.Length);
                }
            }
        }

        /// <summary>
        /// True if any resolved pad pressed the button on this update; a null or empty list checks
        /// every pad.
        /// </summary>
        public static bool ButtonPressed(IList<GamepadIndex> indices, Buttons button)
        {
            foreach (GamepadIndex index in Resolve(indices))
            {
                if (Instance(index).WasPressed(button))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ButtonStatus(IList<GamepadIndex> indices, Buttons button)
        {
            foreach (GamepadIndex index in Resolve(indices))
            {
                if (Instance(index).IsDown(button))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when a button was let go this frame: which one, and on which pad.
        /// </summary>
        public static bool ButtonReleased(IList<GamepadIndex> indices, out Buttons button, ref GamepadIndex gamepad)
        {
            foreach (GamepadIndex index in Resolve(indices))
            {
                Gamepad pad = Instance(index);
                // Buttons are scanned in enum order and the first one found wins. Releasing A and
                // X together reports A.
                for (int b = 0; b < pad.buttons.Length; b++)
                {
                    if (!pad.buttons[b] && pad.lastButtons[b])
                    {
                        button = (Buttons)b;
                        gamepad = index;
                        return true;
                    }
                }
            }
            // When nothing is found, gamepad is left exactly as the caller passed it; only button
            // is set, to ERROR.
            button = Buttons.ERROR;
            return false;
        }

        /// <summary>
        /// True when a stick was pushed past the threshold this frame.
        /// </summary>
        public static bool StickPressed(IList<GamepadIndex> indices, out Stick stick, out StickDirection direction, ref GamepadIndex gamepad)
        {
            foreach (GamepadIndex index in Resolve(indices))
            {
                Gamepad pad = Instance(index);
                for (int s = 0; s < pad.sticks.Length; s++)
                {
                    // Steps through UP, DOWN, LEFT, RIGHT by enum increment, for the left stick
                    // and then the right. A diagonal push to (0.7, 0.7) that crosses both axes at
                    // once reports UP.
                    for (StickDirection d = StickDirection.UP; d <= StickDirection.RIGHT; d++)
                    {
                        // Each direction has its own edge. With the stick held up, sliding it to
                        // up-right reports RIGHT on the update x passes 0.5, because UP was
                        // already set in lastSticks.
                        if (InDirection(pad.sticks[s], d) && !InDirection(pad.lastSticks[s], d))
                        {
                            stick = (Stick)s;
                            direction = d;
                            gamepad = index;
                            return true;
                        }
                    }
                }
            }
            // These outs are set only so the method can return; callers must check the result
            // before using them.
            stick = Stick.Left;
            direction = StickDirection.UP;
            return false;
        }

        public static bool TriggerPressed(IList<GamepadIndex> indices, out Trigger trigger, ref GamepadIndex gamepad)
        {
            foreach (GamepadIndex index in Resolve(indices))
            {
                Gamepad pad = Instance(index);
                for (int t = 0; t < pad.triggers.Length; t++)
                {
                    // Fires only on the crossing. A trigger going from 0.4 to 0.6 counts; going
                    // from 0.6 to 0.9 does not.
                    if (pad.triggers[t] > Threshold && pad.lastTriggers[t] <= Threshold)
                    {
                        trigger = (Trigger)t;
                        gamepad = index;
                        return true;
                    }
                }
            }
            trigger = Trigger.Left;
            return false;
        }

        /// <summary>
        /// Rumbles for time seconds when vibration is on. The GamePad has a single motor, so the
        /// two strengths only decide whether it runs.
        /// </summary>
        public static void VibrateFor(IList<GamepadIndex> indices, float left, float right, float time)
        {
            // The two strengths only gate the call: when both are 0 or below nothing rumbles, and
            // otherwise each pad is asked to run for time seconds.
            if (!VibrationEnabled || GamepadManager.Instance == null || (left <= 0f && right <= 0f))
            {
                return;
            }
            foreach (GamepadIndex index in Resolve(indices))
            {
                // The index is passed straight to the manager as the pad number for each resolved
                // pad, whether or not it is connected.
                GamepadManager.Instance.Vibrate((int)index, time);
            }
        }

        /// <summary>
        /// The console's controllers have no light bar.
        /// </summary>
        public static void TurnOffLight(IList<GamepadIndex> indices)
        {
        }

        /// <summary>
        /// Does nothing, like TurnOffLight.
        /// </summary>
        public static void SetLightColor(IList<GamepadIndex> indices, Color color)
        {
        }

        internal static IEnumerable<GamepadIndex> Resolve(IList<GamepadIndex> indices)
        {
            // A non-empty list is returned as given and not filtered, so out-of-range indices in
            // it are answered later by the disconnected pad.
            if (indices != null && indices.Count > 0)
            {
                return indices;
            }
            // Builds 0 to pads.Count - 1. Before the first UpdateStatus the list is empty, so
            // every query over all pads finds nothing.
            List<GamepadIndex> all = new List<GamepadIndex>(pads.Count);
            for (int i = 0; i < pads.Count; i++)
            {
                all.Add((GamepadIndex)i);
            }
            return all;
        }

        private static bool InDirection(Vector2 value, StickDirection direction)
        {
            switch (direction)
            {
                case StickDirection.UP: return value.y > Threshold;
                case StickDirection.DOWN: return value.y < -Threshold;
                case StickDirection.LEFT: return value.x < -Threshold;
                // The default branch covers RIGHT.
                default: return value.x > Threshold;
            }
        }
    }
}
