using UnityEngine;

namespace Shared.Utils
{
    internal static class CoroutineUtils
    {
        /// <summary>
        /// Waits the given seconds of real time, whatever Time.timeScale is
        /// </summary>
        internal static CustomYieldInstruction WaitForUnscaledSeconds(float seconds)
        {
            // A new instance per call, so every wait starts from zero.
            return new WaitForSecondsRealtime(seconds);
        }
    }
}
