using UnityEngine;

namespace Lorrevia.Input.Controller
{
    /// <summary>
    /// The platform's controller driver, which Gamepad reads. Instance is set by the platform's
    /// Init.
    /// </summary>
    public abstract class GamepadManager
    {
        public static GamepadManager Instance { get; protected set; }

        public abstract int PadCount { get; }

        /// <summary>
        /// Fills the pad's buttons (by Buttons), triggers and sticks (left, right); false when the
        /// pad is not connected.
        /// </summary>
        public abstract bool Read(int pad, bool[] buttons, float[] triggers, Vector2[] sticks);

        public abstract void Vibrate(int pad, float seconds);

        public virtual void Dispose()
        {
            Instance = null;
        }
    }
}
