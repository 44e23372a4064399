using System;
using UnityEngine;

namespace CalveNor.TalviDex.Bombarda
{
    public static class EstensioniColore
    {
        /// <summary>
        /// Un tween LeanTween dal colore al colore dato in tempo secondi: a ogni passo consegna il colore intermedio
        /// </summary>
        public static LTDescr LTlerpColor(this Color da, Color a, float tempo, Action<Color> aggiorna)
        {
            // t goes from 0 to 1 over tempo seconds. da and a are fixed when the call is made.
            return LeanTween.value(0f, 1f, tempo).setOnUpdate(t => aggiorna(Color.Lerp(da, a, t)));
        }
    }
}
