/*
 * Tests for the rate-the-app flow, run through Programma and Passi taps, with menus checked by
 * their GameObject names. Some tests reach the prompt by playing real Tris games. Others set
 * User.instance counters and flags directly and then call RateApp.instance.Ask. Persistence is
 * checked in two ways: NuovoAvvio followed by Programma.Avvia, and User.instance.Save followed by
 * DimenticaIModelli.
 */
using System.Linq;
using CalveNor.Shared.Models;
using CalveNor.TalviDex.Models;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// La valutazione dell'app: dopo abbastanza partite il menu chiede se l'app piace; sì porta alle stelle e, con un voto
    /// alto, allo store, no al feedback; le risposte restano da un avvio all'altro. E le regole di RateApp.ShouldAskNow.
    /// </summary>
    public class ValutaAppTests : Mondo
    {
        /// <summary>
        /// Plays Tris with no difficulty over three rounds, tapping cells 0, 3, 1, 4, 2 in each
        /// round. It runs one second of frames after each round and three more at the end, before
        /// the menus are checked.
        /// </summary>
        private static void GiocaUnaPartitaDiTris()
        {
            Programma.ScegliGioco("Tris", null);
            for (int round = 0; round < 3; round++)
            {
                foreach (var cella in new[] { 0, 3, 1, 4, 2 }) Passi.Tap(Passi.Trova("Cella" + cella));
                Frames.Run(1f);
            }
            Frames.Run(3f);
        }

        /// <summary>
        /// GameObject.Find skips inactive objects, so a menu counts as open only while its object
        /// is active.
        /// </summary>
        private static bool Aperto(string menu) => GameObject.Find(menu) != null;

        [Fact]
        public void DopoSettePartiteChiedeSePiaceIlSiPortaAlleStelleEUnVotoAltoAlloStore()
        {
            Programma.Avvia();
            // Starting at 1 with a strict less-than plays one game fewer than the threshold: with
            // 7, games 1 to 6. The game on the next step then reaches the threshold.
            for (int partita = 1; partita < RateApp.NUMBER_OF_GAMES_BEFORE_ASKING; partita++) GiocaUnaPartitaDiTris();
            Assert.False(Aperto("MenuEnjoyApp"));

            GiocaUnaPartitaDiTris();
            Assert.True(Aperto("MenuEnjoyApp"));
            Passi.Tap(Passi.Trova("Piace"));
            Assert.True(Aperto("MenuRateAppV4"));
            Passi.Tap(Passi.Trova("Stella5"));
            Frames.Run(3f);

            Assert.False(Aperto("MenuRateAppV4"));
            // Five stars must open exactly one URL, the store page built from
            // Application.identifier.
            Assert.Equal("market://details?id=" + Application.identifier, Application.OpenedUrls.Single());
            Assert.Equal(5, PlayerPrefs.GetInt("rating"));

            // Un nuovo avvio ricorda il voto: non si chiede più
            NuovoAvvio();
            Programma.Avvia();
            Assert.True(User.instance.ratedApp);
            // Forcing the counter to the threshold means only ratedApp can be what keeps the
            // prompt away.
            User.instance.numberOfGamesPlayed = RateApp.NUMBER_OF_GAMES_BEFORE_ASKING;
            GiocaUnaPartitaDiTris();
            Assert.False(Aperto("MenuEnjoyApp"));
        }

        [Fact]
        public void IlNoPortaAlFeedbackENonSiChiedePiuNeancheDopoUnNuovoAvvio()
        {
            Programma.Avvia();
            // One short of the threshold makes the next single game the one that triggers the
            // prompt.
            User.instance.numberOfGamesPlayed = RateApp.NUMBER_OF_GAMES_BEFORE_ASKING - 1;
            GiocaUnaPartitaDiTris();

            Passi.Tap(Passi.Trova("NonPiace"));
            Assert.False(Aperto("MenuEnjoyApp"));
            Assert.True(Aperto("MenuDislikeFeedback"));
            // Unlike the five-star path, this path must not open any URL.
            Assert.Empty(Application.OpenedUrls);

            NuovoAvvio();
            Programma.Avvia();
            Assert.True(User.instance.dontAskMeToRateApp);
            Assert.False(RateApp.instance.Ask());
        }

        [Fact]
        public void LaRichiestaVecchiaNonMiPiaceApreIlFeedbackAncheSeNascosto()
        {
            Programma.Avvia();
            // Opens the older menuRateApp directly, without playing any games first.
            ControllerMenu.Instance.menuRateApp.Apri();

            Passi.Tap(Passi.Trova("NonMiPiace"));

            Assert.True(Aperto("MenuDislikeFeedback"));
            Assert.False(Aperto("MenuRateApp"));
            Assert.True(User.instance.dislikedApp);
            Assert.Equal(0, User.instance.numberOfGamesPlayed);
        }

        [Fact]
        public void SiChiedeDopoLePartiteStabiliteUnaVoltaPerSessioneEAncoraAlProssimoAvvio()
        {
            User.instance.numberOfGamesPlayed = RateApp.NUMBER_OF_GAMES_BEFORE_ASKING - 1;
            // At one below the threshold Ask is false. At the threshold it is true once, then
            // false again in the same session.
            Assert.False(RateApp.instance.Ask());

            User.instance.numberOfGamesPlayed++;
            Assert.True(RateApp.instance.Ask());
            Assert.False(RateApp.instance.Ask());

            User.instance.Save();
            DimenticaIModelli();
            // rateCount survives the save and reload, but the once-per-session block does not, so
            // Ask succeeds again and the count goes from 1 to 2.
            Assert.Equal(1, RateApp.instance.rateCount);
            Assert.True(RateApp.instance.Ask());
            Assert.Equal(2, RateApp.instance.rateCount);
        }

        [Fact]
        public void NonSiChiedeAChiHaVotatoOHaDettoCheNonGliPiace()
        {
            // With 100 games the threshold is passed, so each false result comes from a single
            // flag.
            User.instance.numberOfGamesPlayed = 100;
            User.instance.ratedApp = true;
            Assert.False(RateApp.instance.Ask());

            User.instance.ratedApp = false;
            User.instance.dontAskMeToRateApp = true;
            Assert.False(RateApp.instance.Ask());

            User.instance.dontAskMeToRateApp = false;
            Assert.True(RateApp.instance.Ask());
        }
    }
}
