using System;
using UnityEngine;

namespace CalveNor.TalviDex.Extensions
{
    /// <summary>
    /// Lancia un evento a tutti i suoi ascoltatori: l'errore di uno finisce nel log e non ferma né gli altri né chi lo lancia.
    /// </summary>
    internal static class ActionExtensions
    {
        internal static void SafeInvoke<T>(this Action<T> azione, T a)
        {
            PerOgniAscoltatore(azione, d => ((Action<T>)d)(a));
        }

        internal static void SafeInvoke<T1, T2, T3, T4, T5>(this Action<T1, T2, T3, T4, T5> azione, T1 a, T2 b, T3 c, T4 d, T5 e)
        {
            PerOgniAscoltatore(azione, ascoltatore => ((Action<T1, T2, T3, T4, T5>)ascoltatore)(a, b, c, d, e));
        }

        private static void PerOgniAscoltatore(Delegate azione, Action<Delegate> chiama)
        {
            foreach (var ascoltatore in azione.GetInvocationList())
            {
                try { chiama(ascoltatore); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
