using System;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.ABTests;
using UnityEngine;

namespace CalveNor.TalviDex
{
    /// <summary>
    /// Tiene i bottoni dei giochi attivi all'inizio e li rimette nell'ordine dato da OnMove
    /// (l'A/B test dell'ordine dei giochi).
    /// </summary>
    internal class ActivateDeactivateGames : Singleton<ActivateDeactivateGames>
    {
        /// <summary>
        /// Confronto tra due giochi per l'ordine del menu
        /// </summary>
        internal Func<Gioco.Parole, Gioco.Parole, int> OnMove;

        internal List<BottoneGioco> listaBottoniAttiviInizioGioco = new List<BottoneGioco>();

        private void Start()
        {
            // Collected once, at Start, and only buttons with a gioco are kept. Buttons added
            // later are never ordered.
            listaBottoniAttiviInizioGioco = FindObjectsOfType<BottoneGiocoContainer>()
                .SelectMany(container => container.GetComponentsInChildren<BottoneGioco>())
                .Where(bottone => bottone.gioco != null)
                .ToList();

            // The A/B test, when present, is what may set OnMove.
            if (GamesOrderABTest.instance != null) GamesOrderABTest.instance.Activate();
        }

        internal void Move()
        {
            // Without a comparer the order is left unchanged.
            if (OnMove == null) return;

            // OrderBy is stable, so games that compare equal keep their previous order.
            var ordinati = listaBottoniAttiviInizioGioco
                .OrderBy(bottone => bottone, Comparer<BottoneGioco>.Create((a, b) => OnMove(a.gioco.parole, b.gioco.parole)))
                .ToList();

            // Each button moves to the end of its own parent in sorted order, so buttons are
            // reordered only within their own container.
            foreach (var bottone in ordinati)
                bottone.transform.SetAsLastSibling();

            listaBottoniAttiviInizioGioco = ordinati;
        }
    }
}
