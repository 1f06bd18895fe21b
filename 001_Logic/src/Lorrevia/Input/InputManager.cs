/*
 * A singleton that owns the menu group and the other registered input groups, updates them each
 * frame, and then works out which repeating menu codes fire on that frame. The static menu queries
 * read the instance's state, so they reflect the most recent Update and give the same answer until
 * the next one. The *Repeat queries read a set that Update rebuilds, while MenuInteract,
 * MenuCancel, MenuGoToFirst and MenuGoToLast read single presses from the group. The player pad
 * list feeds MenuInteract's search for the pad whose A made the press.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorrevia.Input
{
    /// <summary>
    /// Updates the input groups once a frame and answers the menus. Menu directions and pages
    /// repeat while held: once on the press, again after RepeatDelay, then every RepeatInterval
    /// (real time, so paused menus repeat too). While not Enabled the menus read no input.
    /// </summary>
    public class InputManager
    {
        /// <summary>
        /// Used as the integer codes of the menu group; GameControllerManager.Init binds inputs
        /// under these values.
        /// </summary>
        public enum MenuInputCodes
        {
            Cancel,
            Interact,
            X,
            Y,
            Start,
            Select,
            Up,
            Down,
            Left,
            Right,
            PrevPage,
            NextPage,
            First,
            Last
        }

        /// <summary>
        /// Both are in seconds of real time. Down pressed at 10.0 fires at 10.0, then at 10.4, then
        /// at 10.5, 10.6 and so on while it is held.
        /// </summary>
        private const float RepeatDelay = 0.4f;
        private const float RepeatInterval = 0.1f;

        /// <summary>
        /// Created with the class; Instance always returns this same object.
        /// </summary>
        private static InputManager instance = new InputManager();
        /// <summary>
        /// SetIndex makes this list hold exactly one pad, and ClearIndices empties it, after which
        /// Gamepad.Resolve treats it as every pad.
        /// </summary>
        private static List<GamepadIndex> playerIndices = new List<GamepadIndex>();

        /// <summary>
        /// Only these codes repeat. Interact, Cancel, First and Last fire once per press through
        /// IsPressed.
        /// </summary>
        private static readonly MenuInputCodes[] repeatingCodes =
        {
            MenuInputCodes.Up, MenuInputCodes.Down, MenuInputCodes.Left, MenuInputCodes.Right, MenuInputCodes.PrevPage, MenuInputCodes.NextPage
        };

        /// <summary>
        /// Passed to the menu group's Update only; the other groups always get true.
        /// </summary>
        public bool Enabled = true;

        private InputGroup menuGroup = new InputGroup();
        private List<InputGroup> groups = new List<InputGroup>();
        /// <summary>
        /// The real time at which each held code next repeats. It is reset on every press and is
        /// never removed.
        /// </summary>
        private Dictionary<MenuInputCodes, float> nextRepeat = new Dictionary<MenuInputCodes, float>();
        /// <summary>
        /// Cleared and refilled on each Update; the *Repeat queries only read it.
        /// </summary>
        private HashSet<MenuInputCodes> repeated = new HashSet<MenuInputCodes>();

        public static InputManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The pads the main player uses; empty means any pad.
        /// </summary>
        public static List<GamepadIndex> PlayerIndices
        {
            get { return playerIndices; }
        }

        public InputGroup MenuGroup
        {
            get { return menuGroup; }
        }

        /// <summary>
        /// The new group is not registered. It needs AddInputGroup before Update will refresh it.
        /// </summary>
        public InputGroup CreateInputGroup()
        {
            return new InputGroup();
        }

        public void AddInputGroup(InputGroup group)
        {
            // Duplicates are ignored. Updating one group twice in a frame would copy down into
            // lastDown twice, and IsPressed would never be true.
            if (!groups.Contains(group))
            {
                groups.Add(group);
            }
        }

        public void RemoveGroup(InputGroup group)
        {
            groups.Remove(group);
        }

        public void Update()
        {
            // While Enabled is false the menu group reads nothing down, so no repeats fire. A
            // direction held throughout stays up after re-enabling until it is released and
            // pressed again.
            menuGroup.Update(Enabled);
            foreach (InputGroup group in groups)
            {
                group.Update(true);
            }

            float now = Time.realtimeSinceStartup;
            float next;
            repeated.Clear();
            foreach (MenuInputCodes code in repeatingCodes)
            {
                // A fresh press fires at once and restarts the delay.
                if (menuGroup.IsPressed((int)code))
                {
                    repeated.Add(code);
                    nextRepeat[code] = now + RepeatDelay;
                }
                else if (menuGroup.GetButtonValue((int)code) && nextRepeat.TryGetValue(code, out next) && now >= next)
                {
                    repeated.Add(code);
                    nextRepeat[code] += RepeatInterval;
                }
            }
        }

        public static void SetIndex(GamepadIndex gamepad)
        {
            playerIndices.Clear();
            playerIndices.Add(gamepad);
        }

        public static void ClearIndices()
        {
            playerIndices.Clear();
        }

        public static bool MenuInteract()
        {
            return instance.menuGroup.IsPressed((int)MenuInputCodes.Interact);
        }

        /// <summary>
        /// Also gives the pad whose A made the press, or Invalid when it came from no pad.
        /// </summary>
        public static bool MenuInteract(ref GamepadIndex gamepad)
        {
            // Returns false without touching gamepad.
            if (!MenuInteract())
            {
                return false;
            }
            // Stays Invalid when no resolved pad pressed A on this frame, for example when Return
            // or Space made the press.
            gamepad = GamepadIndex.Invalid;
            // An empty player list means every pad, and the first pad in order with a new A press
            // is reported.
            foreach (GamepadIndex index in Gamepad.Resolve(playerIndices))
            {
                if (Gamepad.Instance(index).WasPressed(Buttons.A))
                {
                    gamepad = index;
                    break;
                }
            }
            return true;
        }

        public static bool MenuCancel()
        {
            return instance.menuGroup.IsPressed((int)MenuInputCodes.Cancel);
        }

        public static bool MenuUpRepeat()
        {
            return instance.repeated.Contains(MenuInputCodes.Up);
        }

        public static bool MenuDownRepeat()
        {
            return instance.repeated.Contains(MenuInputCodes.Down);
        }

        public static bool MenuLeftRepeat()
        {
            return instance.repeated.Contains(MenuInputCodes.Left);
        }

        public static bool MenuRightRepeat()
        {
            return instance.repeated.Contains(MenuInputCodes.Right);
        }

        public static bool MenuPrevPageRepeat()
        {
            return instance.repeated.Contains(MenuInputCodes.PrevPage);
        }

        public static bool MenuNextPageRepeat()
        {
            return instance.repeated.Contains(MenuInputCodes.NextPage);
        }

        public static bool MenuGoToFirst()
        {
            return instance.menuGroup.IsPressed((int)MenuInputCodes.First);
        }

        public static bool MenuGoToLast()
        {
            return instance.menuGroup.IsPressed((int)MenuInputCodes.Last);
        }
    }
}
