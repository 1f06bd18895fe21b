/*
 * Abstracts a button-like input, so pad buttons, triggers, stick directions and keyboard keys all
 * answer the same IsDown question. The trigger and stick kinds resolve InputManager.PlayerIndices
 * to pads and count as down when any one pad is. The button kind leaves the combining of pads to
 * Gamepad.ButtonStatus. The keyboard kind asks Keyboard.Instance about a key it registered when
 * built. ToString gives a readable label for the gamepad kinds.
 */
using Lorrevia.Game.WiiU;
using UnityEngine;

namespace Lorrevia.Input
{
    /// <summary>
    /// An input that is either held or not, read by its InputGroup once a frame. Gamepad inputs
    /// read the players' pads (InputManager.PlayerIndices).
    /// </summary>
    public abstract class ButtonInputState
    {
        public abstract bool IsDown { get; }
    }

    public class GamepadButtonInput : ButtonInputState
    {
        private Buttons button;

        public GamepadButtonInput(Buttons button)
        {
            this.button = button;
        }

        public override bool IsDown
        {
            get { return Gamepad.ButtonStatus(InputManager.PlayerIndices, button); }
        }

        public override string ToString()
        {
            // Turns the enum name into a label: underscores become spaces and every character
            // after the first is lowered, so a name like DPAD_UP gives "Dpad up".
            string name = button.ToString().Replace('_', ' ');
            return name.Substring(0, 1) + name.Substring(1).ToLower();
        }
    }

    /// <summary>
    /// A trigger used as a button: held past half way.
    /// </summary>
    public class GamepadTrigger2ButtonInput : ButtonInputState
    {
        private Trigger trigger;

        public GamepadTrigger2ButtonInput(Trigger trigger)
        {
            this.trigger = trigger;
        }

        public override bool IsDown
        {
            get
            {
                // Stops at the first resolved pad whose trigger is past the threshold.
                foreach (GamepadIndex index in Gamepad.Resolve(InputManager.PlayerIndices))
                {
                    // Strictly greater, so a trigger at exactly 0.5 is not down.
                    if (Gamepad.Instance(index).GetTrigger(trigger) > 0.5f)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override string ToString()
        {
            return trigger + " trigger";
        }
    }

    /// <summary>
    /// A stick pushed past half way in one direction, used as a button.
    /// </summary>
    public class GamepadStickButtonInput : ButtonInputState
    {
        private Stick stick;
        private StickDirection direction;

        public GamepadStickButtonInput(Stick stick, StickDirection direction)
        {
            this.stick = stick;
            this.direction = direction;
        }

        public override bool IsDown
        {
            get
            {
                // Any one resolved pad with the stick down in this direction is enough.
                foreach (GamepadIndex index in Gamepad.Resolve(InputManager.PlayerIndices))
                {
                    if (Gamepad.Instance(index).IsStickDown(stick, direction))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override string ToString()
        {
            return stick + " stick " + direction;
        }
    }

    public class KeyboardButtonInput : ButtonInputState
    {
        private KeyCode key;

        public KeyboardButtonInput(KeyCode key)
        {
            this.key = key;
            // Registers the key with the keyboard when the input is built, before any IsDown read.
            Keyboard.Instance.Watch(key);
        }

        public override bool IsDown
        {
            get { return Keyboard.Instance.IsDown(key); }
        }
    }
}
