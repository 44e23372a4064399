using System;
using UnityEngine;

namespace CalveNor.TalviDex.Spade
{
    /// <summary>
    /// Il giocatore che agisce con una spada (id 1 il Rosso, 2 il Blu): il tocco con cui la tiene e se la impugna
    /// </summary>
    [Serializable]
    public class Giocatore
    {
        public int id;
        public Tocco tocco;
        [ReadOnly] public bool attivo;
        public bool debugModeColoreSpade;
        public Spada spada;

        /// <summary>
        /// Impugna la spada
        /// </summary>
        public void Premi()
        {
            attivo = true;
        }

        /// <summary>
        /// Lascia la spada
        /// </summary>
        public void Rilascia()
        {
            attivo = false;
        }

        /// <summary>
        /// Mostra o nasconde la spada visibile
        /// </summary>
        public void faiVedere(bool visibile)
        {
            spada.mesh.gameObject.SetActive(visibile);
        }

        /// <summary>
        /// Colora i pezzi della spada secondo il tocco (Spada.Colora, se debugModeColoreSpade è acceso)
        /// </summary>
        public void Colora()
        {
            spada.SendMessage("Colora");
        }
    }
}
