/*
 * Checks the PingPong rules by starting a match, with an optional difficulty, and then either
 * dragging rackets or letting frames run. Scansa drags a racket onto its off-side marker so it
 * cannot return the ball, then waits. The tests count points, wins and the return to the menu,
 * check where and how fast a shot lands from set racket parameters, and call the CPU position
 * clamp directly.
 */
using CalveNor.TalviDex.PingPong;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del PingPong: la pallina non ripresa è punto per chi l'ha tirata, quella fuori dal tavolo per l'altro;
    /// il colpo della racchetta (profondità dalla direzione, velocità dalla potenza); la CPU sulla sua linea, che sbaglia
    /// meno quanto più è difficile; la partita fino alla vittoria, a due e contro la CPU
    /// </summary>
    public class PingPongTests : Mondo
    {
        private static ControllerPingPong Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("PingPong", difficolta);
            return Object.FindObjectOfType<ControllerPingPong>();
        }

        private static void Scansa(string racchetta, float attesa)
        {
            // Only the blue racket is matched by name; any other racket name is dragged to the red
            // marker.
            Passi.Trascina(Passi.Trova(racchetta), Passi.Trova(racchetta == "RacchettaBlu" ? "FuoriBlu" : "FuoriRosso"));
            Frames.Run(attesa);
        }

        [Fact]
        public void ChiScansaLaRacchettaPerdeIlPuntoETreVolteLaPartita()
        {
            var pingPong = Avvia();

            // Each dodge followed by a 12 second wait gives Red one point, so two make 2 to 0 and
            // the third ends the match.
            Scansa("RacchettaBlu", 12);
            Scansa("RacchettaBlu", 12);
            Assert.Equal((2, 0), (pingPong.punteggioRosso, pingPong.punteggioBlu));
            Scansa("RacchettaBlu", 12);

            Assert.True(pingPong.vinto);
            Assert.Equal(1, Controller.Instance.redWinsCount);
            // Three seconds after the win, the menu reports that no game is in progress.
            Frames.Run(3f);
            Assert.False(ControllerMenu.Instance.isInGioco);
        }

        [Fact]
        public void LaPallinaRimbalzataENonRipresaEPuntoPerChiLHaTirataQuellaFuoriDalTavoloPerLAltro()
        {
            var pingPong = Avvia();
            Scansa("RacchettaBlu", 10);
            Assert.Equal((1, 0), (pingPong.punteggioRosso, pingPong.punteggioBlu));

            // Frames are reset before the second start so the two matches in this test do not
            // share state.
            Frames.Reset();
            pingPong = Avvia();
            // With the north field disabled the ball leaves the table, so the point goes to Blue
            // instead of Red.
            Passi.Trova("CampoNord").SetActive(false);
            Scansa("RacchettaBlu", 10);
            Assert.Equal((0, 1), (pingPong.punteggioRosso, pingPong.punteggioBlu));
        }

        [Fact]
        public void IlColpoVaNellAltraMetaCampoPiuCortoVersoLaReteEPiuVeloceConLaPotenza()
        {
            var pingPong = Avvia();
            var pallina = pingPong.racchettaRossa.pallina;
            // The parameters are set before the serve; the assertions then expect the flight to
            // take half the initial animation time and the ball to land at (0, 0, 1).
            pingPong.racchettaRossa.parametri = new Racchetta.Parametri(0, -1, 2);

            Assert.True(Frames.RunUntil(() => pallina.tempoAnimazione < pallina.tempoAnimazioneIniziale, 10f));
            Assert.Equal(pallina.tempoAnimazioneIniziale / 2, pallina.tempoAnimazione, 3);
            Assert.True(Frames.RunUntil(() => pallina.transform.position.y <= 0.01f, 3f));
            Assert.Equal(new Vector3(0, 0, 1), pallina.transform.position);
        }

        [Fact]
        public void LaCPUStaSullaSuaLineaTraIVincoliESbagliaMenoQuantoPiuEDifficile()
        {
            var pingPong = Avvia(Difficolta.Facile);
            var posizione = new Vector3(100, 3, 0);
            var errore = Vector3.one * 10;

            // The clamp changes both vectors in place: a position at x 100 comes back as (40, 3,
            // 72), and the error keeps only its x, scaled by the inverse computed difficulty.
            pingPong.LimitaPosizioneCPU(ref posizione, ref errore);

            Assert.Equal(new Vector3(40, 3, 72), posizione);
            Assert.Equal(new Vector3(10 * pingPong.difficoltaCalcolataInversa, 0, 0), errore);
            Assert.True(pingPong.racchettaBlu.CPU);
        }

        [Fact]
        public void ControLaCPUFacileIlRossoCheNonSbagliaVince()
        {
            var pingPong = Avvia(Difficolta.Facile);

            // No input is given, so only the CPU acts; 36 seconds are enough for Red to score
            // three times against the easy CPU.
            Frames.Run(36f);

            Assert.Equal((3, 0), (pingPong.punteggioRosso, pingPong.punteggioBlu));
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }
    }
}
