using System.Collections.Generic;
using UnityEngine;

namespace Lorrevia.Game.WiiU
{
    /// <summary>
    /// A USB keyboard on the console. UpdateStatus, once a frame, follows the keys that inputs
    /// watch, so they read a held state.
    /// </summary>
    public class Keyboard
    {
        private static Keyboard instance = new Keyboard();

        private Dictionary<KeyCode, bool> keys = new Dictionary<KeyCode, bool>();

        public static Keyboard Instance
        {
            get { return instance; }
        }

        public void Watch(KeyCode key)
        {
            if (!keys.ContainsKey(key))
            {
                keys.Add(key, false);
            }
        }

        public bool IsDown(KeyCode key)
        {
            bool down;
            return keys.TryGetValue(key, out down) && down;
        }

        public void UpdateStatus()
        {
            foreach (KeyCode key in new List<KeyCode>(keys.Keys))
            {
                if (UnityEngine.Input.GetKeyDown(key))
                {
                    keys[key] = true;
                }
                else if (UnityEngine.Input.GetKeyUp(key))
                {
                    keys[key] = false;
                }
            }
        }
    }
}
