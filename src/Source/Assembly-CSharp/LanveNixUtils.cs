using UnityEngine;

namespace LanveNix
{
    /// <summary>
    /// Attese comuni delle coroutine.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Attesa in secondi di gioco (si ferma col gioco in pausa)
        /// </summary>
        public static WaitForSeconds Wait(float secondi)
        {
            return new WaitForSeconds(secondi);
        }

        /// <summary>
        /// Attesa in secondi reali (va avanti anche col gioco in pausa)
        /// </summary>
        public static WaitForSecondsRealtime WaitForSecondsWithPausedGame(float secondi)
        {
            return new WaitForSecondsRealtime(secondi);
        }
    }
}
