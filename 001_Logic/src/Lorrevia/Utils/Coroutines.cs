using UnityEngine;
using System.Collections;

namespace Lorrevia.Utils
{
    /// <summary>
    /// Helpers that return coroutines; they do nothing until passed to StartCoroutine on a
    /// MonoBehaviour.
    /// </summary>
    public static class Coroutines
    {
        /// <summary>
        /// waits for real seconds (not scaled by the Time.timeScale variable)
        /// </summary>
        public static IEnumerator WaitForRealSeconds(float time)
        {
            float start = RealTime.time;
            // A time of zero or less ends at once, without waiting a frame.
            while (RealTime.time < start + time)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Unlike WaitForRealSeconds, this delay is scaled by Time.timeScale, so at a timeScale of
        /// 0 the action never runs.
        /// </summary>
        public static IEnumerator DelayTask (float time, System.Action action)
        {
            yield return new WaitForSeconds(time);
            action();
        }
    }
}
