using System;
using UnityEngine;

namespace CalveNor.TalviDex
{
    /// <summary>
    /// Lo stato di una partita a tempo: in gioco dal via, finita allo scadere del tempo
    /// </summary>
    [Serializable]
    public class Partita
    {
        public enum StatoPartita
        {
            InAttesa,
            InGioco,
            Finita
        }

        [ReadOnly] public StatoPartita stato;

        public StatoPartita GetStatoPartita() => stato;
    }
}
