/*
 * Tests the Pool rules by holding on named table spots to aim and charge a shot away from the
 * finger, then waiting for the balls to stop. They check turn changes, cue-ball fouls, the
 * black-ball outcomes and the CPU turn by reading the controller's rigidbodies, scores and flags.
 * Gioca feeds a space-separated script to Passi.
 */
using CalveNor.TalviDex.Pool;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del Pool: il tiro (tenere e rilasciare, lontano dal dito), le palle colate che segnano per il loro colore,
    /// la bianca in buca che è fallo e torna al suo posto, la nera che decide la partita, la CPU che tira da sola.
    /// </summary>
    public class PoolTests : Mondo
    {
        private static ControllerPool Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Pool", difficolta);
            return Object.FindObjectOfType<ControllerPool>();
        }

        private static void Gioca(string passi) => Passi.Esegui(passi.Split(' '));

        [Fact]
        public void LaNeraColataPrimaDelleSuePalleFaVincereLAvversario()
        {
            var pool = Avvia();

            // Five shots with alternating turns end with the black potted before Red's balls are
            // cleared, which gives 1 to 2 and a Blue win.
            Gioca("hold SpondaBassa 0.55 wait 4.5 hold BucaCentroDestra 0.35 wait 4.5 hold SpondaAlta 0.35 wait 4.5 " +
                  "hold BucaCentroDestra 0.55 wait 4.5 hold PallaRossa4 0.35 wait 4.5");
            Frames.Run(1f);

            Assert.Equal((1, 2), (pool.punteggioRosso, pool.punteggioBlu));
            Assert.True(pool.isGameOver);
            Assert.True(pool.vinto);
            Assert.Equal(1, Controller.Instance.blueWinsCount);
            Assert.True(Controller.Instance.vittoriaBlu.activeSelf);
        }

        [Fact]
        public void UnTapNonTiraTenereCaricaFinoAllaPotenzaMassimaETiraLontanoDalDito()
        {
            var pool = Avvia();

            // A tap alone fires nothing; a one second hold reaches maximum power and shoots
            // straight up, away from the lower cushion.
            Gioca("tap SpondaBassa");
            Assert.Equal(Vector2.zero, pool.pallaBiancaRigidbody.velocity);
            Gioca("hold SpondaBassa 1");
            Assert.Equal(pool.potenzaMassima, pool.pallaBiancaRigidbody.velocity.magnitude, 0);
            Assert.Equal(0, pool.pallaBiancaRigidbody.velocity.x, 3);
            Assert.True(pool.pallaBiancaRigidbody.velocity.y > 0);
            Assert.True(pool.giocatoreEsegueMossa);
        }

        [Fact]
        public void LaBiancaInBucaEFalloPuntoAllAvversarioELaBiancaTornaAlSuoPosto()
        {
            var pool = Avvia();
            // The cue ball is placed so that a short hold on the table pots it: the foul gives
            // Blue a point and the turn, and the cue ball is back in play at its starting spot.
            pool.pallaBiancaRigidbody.position = new Vector2(1.15f, -2.15f);

            Gioca("hold Tavolo 0.35 wait 4.5");

            Assert.Equal((0, 1), (pool.punteggioRosso, pool.punteggioBlu));
            Assert.Equal(Giocatore.Blu, pool.turno);
            Assert.True(pool.pallaBiancaRigidbody.simulated);
            Assert.Equal((Vector2)pool.posizioneBiancaIniziale.position, pool.pallaBiancaRigidbody.position);
        }

        [Theory]
        [InlineData(true, Giocatore.Rosso)]
        [InlineData(false, Giocatore.Blu)]
        public void LaNeraInBucaVinceSeLeSuePalleSonoColateAltrimentiPerde(bool rosseColate, Giocatore vincitore)
        {
            var pool = Avvia();
            // Switching off simulation for every red ball counts them as potted, which decides
            // whether potting the black wins or loses for Red.
            if (rosseColate)
                foreach (var palla in pool.listaPalle)
                    if (palla.GetComponent<TagPallaBiliardo>().tipoPalla == TipoPallaBiliardo.ROSSA) palla.simulated = false;
            // La nera davanti alla buca in alto a destra, la bianca sulla stessa retta verso il centro del tavolo
            pool.pallaNera.position = new Vector3(1.6f, 3f, 0);
            pool.pallaBiancaRigidbody.position = new Vector2(0.8f, 1.5f);

            // Six seconds let the black drop and the match end.
            Gioca("hold Tavolo 0.35 wait 6");

            Assert.True(pool.isGameOver);
            Assert.True(pool.vinto);
            Assert.Equal(vincitore == Giocatore.Rosso ? (1, 0) : (0, 1), (Controller.Instance.redWinsCount, Controller.Instance.blueWinsCount));
        }

        [Fact]
        public void LaCPUTiraDaSolaSullaSuaPallaEPassaSeNonNeTrova()
        {
            // The medium CPU plays Blue: after Red's shot it takes its turn, shoots within two
            // seconds and hands the turn back within five, with Blue on one point.
            var pool = Avvia(Difficolta.Medio);

            Gioca("hold SpondaBassa 0.55 wait 4.5");
            Assert.Equal(Giocatore.Blu, pool.turno);
            Assert.True(UIManagerPool.cpuMossa);
            Assert.True(Frames.RunUntil(() => pool.giocatoreEsegueMossa, 2f));
            Assert.True(Frames.RunUntil(() => pool.turno == Giocatore.Rosso, 5f));
            Assert.Equal((0, 1), (pool.punteggioRosso, pool.punteggioBlu));

            // Senza palle colorate sul tavolo la CPU non trova un tiro e il turno torna al Rosso
            foreach (var palla in pool.listaPalle)
                if (palla != pool.pallaBiancaRigidbody && palla.transform != pool.pallaNera)
                {
                    // Each ball is both switched off and moved to the container, so nothing
                    // coloured is left on the table.
                    palla.simulated = false;
                    palla.position = pool.containerPalline.position;
                }
            Gioca("hold SpondaBassa 0.35 wait 4.5");
            // The CPU takes no shot and the turn goes back to Red.
            Assert.False(UIManagerPool.cpuMossa);
            Assert.Equal(Giocatore.Rosso, pool.turno);
        }
    }
}
