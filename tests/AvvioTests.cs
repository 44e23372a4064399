/*
 * Tests for app start-up and game choice, done the way the host does them. Programma.Avvia takes
 * the app to the menu, and Passi finds and taps UI objects by name. The asserts read PlayerPrefs,
 * the User instance and the controller singletons. For Tris, ScegliGioco takes null for two
 * players and a Difficolta for a game against the CPU.
 */
using CalveNor.Shared.Models;
using CalveNor.TalviDex.Tris;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// L'avvio dell'app (loader, consenso, menu) e la scelta di un gioco, come li fa l'host
    /// </summary>
    public class AvvioTests : Mondo
    {
        [Fact]
        public void LAppArrivaAlMenuETieneLaRispostaAlConsenso()
        {
            Programma.Avvia();

            // Menu panel 0 must list Tris and no Popup must be left open. The default of -1 in
            // GetInt tells a missing key apart from a stored 0.
            Assert.Contains("Tris", Programma.GiochiDelPannello(0));
            Assert.False(GameObject.Find("Popup"));
            Assert.Equal(1, PlayerPrefs.GetInt("personalized_ads_switch", -1));
            Assert.True(User.instance.targetedAds);
        }

        [Fact]
        public void LInterruttoreDegliAnnunciPersonalizzatiCambiaLaRispostaData()
        {
            Programma.Avvia();

            // Each tap flips the switch: the first stores 0 and clears targetedAds, the second
            // stores 1 again.
            Passi.Tap(Passi.Trova("AnnunciPersonalizzati"));
            Assert.Equal(0, PlayerPrefs.GetInt("personalized_ads_switch", -1));
            Assert.False(User.instance.targetedAds);
            Passi.Tap(Passi.Trova("AnnunciPersonalizzati"));
            Assert.Equal(1, PlayerPrefs.GetInt("personalized_ads_switch", -1));
            Assert.True(User.instance.targetedAds);
        }

        [Fact]
        public void SenzaPagareLaPubblicitaNonVieneTolta()
        {
            Programma.Avvia();

            // Tapping RimuoviAds without a completed purchase must leave both removeAds and
            // isPremium false, even one second later.
            Passi.Tap(Passi.Trova("RimuoviAds"));
            Frames.Run(1f);

            Assert.False(Controller.Instance.removeAds);
            Assert.False(PurchaseController.Instance.isPremium);
        }

        [Fact]
        public void DueGiocatoriAvviaIlGiocoSenzaCPU()
        {
            Programma.Avvia();
            // A null difficulty gives a two-player game: no CPU, red moves first, cell 4 gets an X
            // and the turn passes to blue.
            Programma.ScegliGioco("Tris", null);

            var tris = Object.FindObjectOfType<ControllerTris>();
            Assert.False(tris.CPU);
            Assert.Equal(Giocatore.Rosso, tris.turno);
            Passi.Tap(Passi.Trova("Cella4"));
            Assert.Equal(ControllerTris.TipoTris.X, tris.griglia[4].contenuto);
            Assert.Equal(Giocatore.Blu, tris.turno);
        }

        [Fact]
        public void ControLaCPUAllaDifficoltaSceltaLaCPURisponde()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Tris", Difficolta.Difficile);

            var tris = Object.FindObjectOfType<ControllerTris>();
            Assert.True(tris.CPU);
            Assert.Equal(Difficolta.Difficile, tris.impostazioneDifficolta);
            // difficoltaCalcolata must lie in intervalloDifficoltaHard, whose x is the lower bound
            // and y the upper bound.
            Assert.InRange(tris.difficoltaCalcolata, tris.intervalloDifficoltaHard.x, tris.intervalloDifficoltaHard.y);

            // After red's move and one second, the CPU must have placed exactly one O and handed
            // the turn back to red.
            Passi.Tap(Passi.Trova("Cella4"));
            Frames.Run(1f);
            Assert.Single(tris.griglia, c => c.contenuto == ControllerTris.TipoTris.O);
            Assert.Equal(Giocatore.Rosso, tris.turno);
        }

        [Fact]
        public void UscireDalGiocoRiportaAlMenuEPermetteUnAltraPartita()
        {
            Programma.Avvia();
            Programma.ScegliGioco("Tris", null);

            // After Esci and one second, the game controller is gone and the menu is no longer in
            // a game. A new pick with Facile must then start a CPU game.
            Passi.Tap(Passi.Trova("Esci"));
            Frames.Run(1f);
            Assert.Null(Object.FindObjectOfType<ControllerTris>());
            Assert.False(ControllerMenu.Instance.isInGioco);

            Programma.ScegliGioco("Tris", Difficolta.Facile);
            Assert.True(Object.FindObjectOfType<ControllerTris>().CPU);
        }
    }
}
