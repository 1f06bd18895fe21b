using UnityEngine;

namespace Lorrevia.Utils
{
    /// <summary>
    /// Hierarchy helpers. Object names may carry a prefix before an underscore ("01_Back"): the
    /// full suffix is what follows the first underscore, the last suffix what follows the last
    /// one; a name without an underscore is its own suffix. Searches go depth first through every
    /// descendant, inactive ones included, and return null when nothing matches.
    /// </summary>
    public static class SceneUtils
    {
        public static GameObject GetChild(this GameObject parent, string name)
        {
            return Find(parent.transform, name, false);
        }

        public static GameObject GetChildWithSuffix(this GameObject parent, string suffix)
        {
            return Find(parent.transform, suffix, true);
        }

        public static string GetLastSuffix(this string name)
        {
            return name.Substring(name.LastIndexOf('_') + 1);
        }

        public static string GetFullSuffix(this string name)
        {
            return name.Substring(name.IndexOf('_') + 1);
        }

        /// <summary>
        /// The first T on the object itself or on one of its parents.
        /// </summary>
        public static T GetComponentInParent<T>(GameObject gameObject) where T : Component
        {
            for (Transform t = gameObject.transform; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the message to every active object of the scene, receivers optional.
        /// </summary>
        public static void BroadcastAll(string message)
        {
            foreach (Transform t in Object.FindObjectsOfType<Transform>())
            {
                if (t.parent == null)
                {
                    t.gameObject.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private static GameObject Find(Transform parent, string name, bool bySuffix)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (bySuffix ? child.name.GetLastSuffix() == name : child.name == name)
                {
                    return child.gameObject;
                }
                GameObject found = Find(child, name, bySuffix);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
