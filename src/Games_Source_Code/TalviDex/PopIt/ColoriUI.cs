using System;
using UnityEngine;

namespace CalveNor.TalviDex.PopIt
{
    /// <summary>
    /// I colori dell'interfaccia: il colore attuale del menu e l'evento del suo cambio, che lo sfondo del gioco segue
    /// </summary>
    public class ColoriUI : Singleton<ColoriUI>
    {
        public Color currentMenuColor;
        public event Action<Color> OnChangeBG;
    }
}
