/*
 * Plays tournaments started with Host.Torneo.Inizia or with the menu buttons. Scripted tap, drag
 * and wait steps run three times, so red wins each game. AspettaGioco waits up to 10 s for a game
 * that is initialized and not yet won, then 1.5 s more before play. The tests check the score bars
 * between games, the result text and trophies, CPU difficulty, leaving a tournament, and the
 * random choice of games.
 */
using System.Linq;
using CalveNor.TalviDex.Torneo;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Il torneo dal menu: le vittorie in classifica fino al risultato, contro la CPU alla difficoltà scelta,
    /// l'abbandono, e la scelta a caso dei giochi senza ripetizioni
    /// </summary>
    public class TorneoTests : Mondo
    {
        /// <summary>
        /// Taps alternate red and blue. Red takes cells 0, 1 and 2 for the top row, blue takes 3
        /// and 4, and the wait covers the end of the round.
        /// </summary>
        private static readonly string[] RossoVinceTris = { "tap", "Cella0", "tap", "Cella3", "tap", "Cella1", "tap", "Cella4", "tap", "Cella2", "wait", "1" };
        /// <summary>
        /// Taps both hands, then drags red's hand onto RiportoRosso.
        /// </summary>
        private static readonly string[] RossoVinceDiamante = { "tap", "ManoRossa", "tap", "ManoBlu", "wait", "0.5", "drag", "ManoRossa", "RiportoRosso", "wait", "1.5" };

        private static ControllerLivello AspettaGioco()
        {
            // The property pattern is also false for null, so this keeps waiting until the next
            // ControllerLivello exists.
            Assert.True(Frames.RunUntil(() => Object.FindObjectOfType<ControllerLivello>() is { inizializzato: true, vinto: false }, 10f));
            Frames.Run(1.5f);
            return Object.FindObjectOfType<ControllerLivello>();
        }

        private static void VinceIlRosso()
        {
            // Picks the steps by the current title; any title but "Tris" gets the Diamante steps.
            var passi = Controller.Instance.giocoSelezionato.parole.titolo == "Tris" ? RossoVinceTris : RossoVinceDiamante;
            for (int round = 0; round < 3; round++) Passi.Esegui(passi);
        }

        [Fact]
        public void OgniVittoriaVaInClassificaEAllaFineIlRisultatoMostraIlVincitore()
        {
            Programma.Avvia();
            var torneo = Host.Torneo.Inizia(new[] { "Tris", "Diamante" }, null);
            AspettaGioco();
            var primo = Controller.Instance.giocoSelezionato.parole.titolo;
            VinceIlRosso();

            var intervallo = Object.FindObjectOfType<TournamentInterval>(true);
            Assert.True(Frames.RunUntil(() => intervallo.gameObject.activeInHierarchy, 10f));
            Frames.Run(2f);
            // After one red win, only the first of five red bars is full and blue's first bar is
            // empty. ProssimoGioco names the game not yet played.
            Assert.Equal(1, torneo.GetScore()[nameof(global::Giocatore.Rosso)].Score);
            Assert.Equal(new[] { 1f, 0f, 0f, 0f, 0f }, Enumerable.Range(0, 5).Select(i => Passi.Trova("redBar" + i).GetComponent<UnityEngine.UI.Image>().fillAmount));
            Assert.Equal(0f, Passi.Trova("blueBar0").GetComponent<UnityEngine.UI.Image>().fillAmount);
            Assert.Equal(primo == "Tris" ? "Diamante" : "Tris", Passi.Trova("ProssimoGioco").GetComponent<TMPro.TMP_Text>().text);

            Passi.Tap(Passi.Trova("Continua"));
            AspettaGioco();
            Assert.NotEqual(primo, Controller.Instance.giocoSelezionato.parole.titolo);
            VinceIlRosso();

            var risultato = TournamentResult.instance;
            Assert.True(Frames.RunUntil(() => risultato.gameObject.activeInHierarchy, 10f));
            Frames.Run(5f);
            Assert.False(torneo.isPlayingTournament);
            // Two red wins give 2 to 0 and the red result text. The red trophy is at full scale
            // and the blue one at zero.
            Assert.Equal((2, 0), (risultato.score.Single(g => g.nome == "RED").Score, risultato.score.Single(g => g.nome == "BLUE").Score));
            Assert.Equal("Red wins the tournament!", risultato.tournamentResult.text);
            Assert.Equal(Vector3.one, Passi.Trova("TrofeoRosso").transform.localScale);
            Assert.Equal(Vector3.zero, Passi.Trova("TrofeoBlu").transform.localScale);
        }

        [Fact]
        public void ControLaCPUIGiochiHannoLaDifficoltaSceltaEVinceLaCPU()
        {
            Programma.Avvia();
            // A single MathGame against the CPU at Difficile. No one taps, so the CPU wins the
            // only game and the tournament.
            Host.Torneo.Inizia(new[] { "MathGame" }, Difficolta.Difficile);
            var livello = AspettaGioco();
            Assert.True(livello.CPU);
            Assert.Equal(Difficolta.Difficile, livello.impostazioneDifficolta);

            Frames.Run(14f);
            Assert.True(Frames.RunUntil(() => TournamentResult.instance.gameObject.activeInHierarchy, 10f));
            Assert.Equal("The CPU wins the tournament!", TournamentResult.instance.tournamentResult.text);
        }

        [Fact]
        public void LUscitaChiedeSeAbbandonareRiprendiContinuaAbbandonaTornaAlMenuEIlTorneoRipartiDaCapo()
        {
            Programma.Avvia();
            var torneo = Host.Torneo.Inizia(new[] { "Tris", "Diamante" }, null);
            AspettaGioco();
            // Riprendi keeps the game running and removes the TournamentAbort panel. Abbandona
            // ends the tournament and returns to the InizioTorneo panel.
            Passi.Tap(Passi.Trova("Esci"));
            Passi.Tap(Passi.Trova("Riprendi"));
            Frames.Run(1f);
            Assert.True(ControllerMenu.Instance.isInGioco);
            Assert.Null(Object.FindObjectOfType<TournamentAbort>());

            Passi.Tap(Passi.Trova("Esci"));
            Passi.Tap(Passi.Trova("Abbandona"));
            Frames.Run(2f);
            Assert.False(torneo.isPlayingTournament);
            Assert.False(ControllerMenu.Instance.isInGioco);
            Assert.True(Passi.Trova("InizioTorneo").activeInHierarchy);

            // The restart has all scores at 0. One of the two games is being played and one is
            // left in the list.
            Passi.Tap(Passi.Trova("TorneoDueGiocatori"));
            AspettaGioco();
            Assert.True(torneo.isPlayingTournament);
            Assert.Single(torneo.GetGameList());
            Assert.All(torneo.GetScore().Values, g => Assert.Equal(0, g.Score));
        }

        [Fact]
        public void LaSceltaACasoNonRipeteGiochiESaltaGliEsclusiIGiochiAUnGiocatoreEIPremiumNonAcquistati()
        {
            Programma.Avvia();
            var giochi = Giochi.Tutti.Where(g => g.numeroGiocatori == 2).ToList();
            // Game 1 is marked premium and game 2 is written into the excludedGames field.
            // numberOfGames equals the number of two-player games, so every eligible one should be
            // drawn.
            giochi[1].premium.value = true;
            var torneo = Object.FindObjectOfType<Tournament>(true);
            torneo.numberOfGames = giochi.Count;
            Costruttore.Imposta(torneo, "excludedGames", new[] { giochi[2] });
            Passi.Tap(Passi.Trova("Torneo"));
            Passi.Tap(Passi.Trova("TorneoDueGiocatori"));
            AspettaGioco();

            // The list plus the game being played must hold every two-player game except those
            // two, with no repeats.
            var scelti = torneo.GetGameList().Append(Controller.Instance.giocoSelezionato).ToList();
            Assert.Equal(giochi.Count - 2, scelti.Count);
            Assert.Equal(scelti.Count, scelti.Distinct().Count());
            Assert.Equal(giochi.Except(new[] { giochi[1], giochi[2] }).OrderBy(g => g.name), scelti.OrderBy(g => g.name));
        }
    }
}
