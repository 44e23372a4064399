/*
 * Plays Sushi through the host: Avvia loads the game and Gioca runs a space-separated script of
 * taps and waits. Other tests call controller and BacchetteSushi methods directly before running
 * frames. Assertions read the two scores, which pieces in pezziInCampo are still active, and the
 * host's win flags and counts.
 */
using System.Linq;
using CalveNor.TalviDex.Sushi;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Sushi: un pezzo pinzato e portato alla bocca è un punto, una pinzata a vuoto ne toglie uno, finiti i
    /// pezzi (o il tempo, che un onigiri allunga) vince chi ha più punti, la CPU pinza i pezzi che le passano sotto
    /// </summary>
    public class SushiTests : Mondo
    {
        private static ControllerSushi Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Sushi", difficolta);
            return Object.FindObjectOfType<ControllerSushi>();
        }

        /// <summary>
        /// The scripts here use single spaces, so a plain Split gives no empty tokens.
        /// </summary>
        private static void Gioca(string passi) => Passi.Esegui(passi.Split(' '));

        [Fact]
        public void LeBacchettePrendonoIPezziEIlRossoVinceCinqueAUno()
        {
            var sushi = Avvia();

            // Taps and waits run in game time; this sequence is expected to end 5 to 1 with seven
            // pieces inactive.
            Gioca("tap ToccoRosso tap ToccoBlu wait 2.12 tap ToccoRosso wait 1.06 tap ToccoBlu wait 1.06 tap ToccoRosso wait 2.18 " +
                  "tap ToccoRosso tap ToccoBlu wait 4.37 tap ToccoRosso wait 2.5");

            Assert.Equal((5, 1), (sushi.punteggioRosso, sushi.punteggioBlu));
            Assert.Equal(7, sushi.pezziInCampo.Count(p => !p.activeSelf));
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void UnaPinzataAVuotoTogliePuntiELasciaIPezzi()
        {
            var sushi = Avvia();

            // A tap at 1.1 s is expected to catch nothing, costing puntiInMenoPerErrore and
            // leaving every piece active.
            Gioca("wait 1.1 tap ToccoRosso wait 1");

            Assert.Equal(-sushi.puntiInMenoPerErrore, sushi.punteggioRosso);
            Assert.All(sushi.pezziInCampo, p => Assert.True(p.activeSelf));
        }

        [Fact]
        public void FinitiIPezziVinceChiHaPiuPuntiAncheSottoIPuntiPerVincere()
        {
            var sushi = Avvia();
            sushi.AumentaPunteggioGiocatore(Giocatore.Blu, 2, false);
            // With every piece hidden, TogliPezzo for Red ends the game at 1 to 2, below the
            // winning score.
            foreach (var pezzo in sushi.pezziInCampo) pezzo.SetActive(false);

            sushi.TogliPezzo(Giocatore.Rosso);
            Frames.Run(1.2f);

            Assert.Equal((1, 2), (sushi.punteggioRosso, sushi.punteggioBlu));
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void UnOnigiriAllungaIlTempoEAllaFineIPariPuntiSonoUnPareggio()
        {
            var sushi = Avvia();

            Passi.Trova("BacchetteRosse").GetComponent<BacchetteSushi>().PezzoPreso(true);
            // After PezzoPreso(true) the round is still open 2 s past DURATA_IN_SECONDI_DEL_ROUND;
            // 2.5 s more closes it as a draw.
            Frames.Run(ControllerLivello.DURATA_IN_SECONDI_DEL_ROUND + 2f);
            Assert.False(sushi.vinto);

            Frames.Run(2.5f);
            Assert.True(sushi.vinto);
            Assert.True(Controller.Instance.vittoriaNone.activeSelf);
        }

        [Fact]
        public void LaCPUDifficilePinzaIPezziCheLePassanoSottoEVinceDaSola()
        {
            var sushi = Avvia(Difficolta.Difficile);

            // Fourteen seconds with no input from Red are expected to give the CPU all 5 points
            // and one blue win.
            Gioca("wait 14");

            Assert.Equal((0, 5), (sushi.punteggioRosso, sushi.punteggioBlu));
            Assert.Equal(1, Controller.Instance.blueWinsCount);
        }
    }
}
