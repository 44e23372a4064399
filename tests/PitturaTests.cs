/*
 * Tests Pittura: a timed match won by whoever painted more floor, or drawn when the areas are
 * equal; points as colour percentages of the render texture; power-ups picked up by the red
 * roller; and the CPU's choice of target. Avvia starts the game and Rullo reads the roller
 * component from a transform. ControllaColori recomputes the scores from the painted texture and
 * is called directly wherever the pixels or a bomb change them.
 */
using CalveNor.TalviDex;
using CalveNor.TalviDex.Pittura;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole della Pittura: allo scadere del tempo vince chi ha dipinto più pavimento (a pari percentuale è un pareggio),
    /// i punti sono le percentuali di ogni colore, i power-up presi da un rullo, la CPU che insegue il Rosso o il power-up
    /// </summary>
    public class PitturaTests : Mondo
    {
        private static ControllerPittura Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("Pittura", difficolta);
            return Object.FindObjectOfType<ControllerPittura>();
        }

        private static RulloPittura Rullo(Transform rullo) => rullo.GetComponent<RulloPittura>();

        [Fact]
        public void AlloScadereDelTempoVinceChiHaDipintoDiPiu()
        {
            var pittura = Avvia();

            // Red moves west and then north, while Blue only starts later and moves east, so Red
            // covers more floor before time runs out.
            Passi.Esegui(new[] { "drag", "JoystickRosso", "OvestRosso", "wait", "0.5", "drag", "JoystickRosso", "NordRosso", "wait", "1",
                "drag", "JoystickBlu", "EstBlu", "wait", "2" });
            Assert.Equal(Partita.StatoPartita.InGioco, pittura.partita.GetStatoPartita());
            Assert.True(pittura.punteggioRosso > pittura.punteggioBlu);
            // The last word of the red score label must equal the current score.
            Assert.Equal(pittura.punteggioRosso.ToString(), Controller.Instance.scrittaPuntiROSSO.text.Split(' ')[^1]);
            // Running for the timer plus 1.1 seconds ends the match.
            Frames.Run(pittura.timer + 1.1f);

            Assert.Equal(Partita.StatoPartita.Finita, pittura.partita.GetStatoPartita());
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void APariPavimentoDipintoEUnPareggio()
        {
            var pittura = Avvia();

            // With no input both sides paint the same amount, so no win is counted and the draw
            // banner shows.
            Frames.Run(pittura.timer + 1.1f);

            Assert.Equal(pittura.punteggioRosso, pittura.punteggioBlu);
            Assert.True(Controller.Instance.vittoriaNone.activeSelf);
            Assert.Equal((0, 0), (Controller.Instance.redWinsCount, Controller.Instance.blueWinsCount));
        }

        [Fact]
        public void IPuntiSonoLePercentualiDelPavimentoDiOgniColore()
        {
            var pittura = Avvia();
            var tela = pittura.scriptCheDisegna.renderTextureOutput;

            // Left half a near-red, lower right quarter blue, the rest black: ControllaColori must
            // give 50 and 25.
            for (int x = 0; x < tela.width; x++)
                for (int y = 0; y < tela.height; y++)
                    tela.SetPixel(x, y, x < tela.width / 2 ? new Color(0.95f, 0.05f, 0) : y < tela.height / 2 ? Color.blue : Color.black);
            pittura.ControllaColori();

            Assert.Equal((50, 25), (pittura.punteggioRosso, pittura.punteggioBlu));
        }

        [Fact]
        public void IlRulloCheToccaIlPowerUpNeHaLEffetto()
        {
            var pittura = Avvia();
            var rosso = Rullo(pittura.rulloRosso);
            // Prendi puts the power-up on the red roller, creates it with the given type and steps
            // two frames, after which the power-up must be gone.
            void Prendi(PitturaPowerUp.TipoPowerUp tipo)
            {
                pittura.powerUp.transform.position = rosso.transform.position;
                pittura.powerUp.Crea(tipo);
                Frames.Step();
                Frames.Step();
                Assert.False(pittura.powerUp.gameObject.activeSelf);
            }

            Prendi(PitturaPowerUp.TipoPowerUp.Bomba);
            pittura.ControllaColori();
            // The bomb paints enough floor to lift Red above 10 percent.
            Assert.True(pittura.punteggioRosso > 10);

            Prendi(PitturaPowerUp.TipoPowerUp.Ingrandimento);
            // Enlargement sets the trail's start width to 0.8 times the roller's enlargement
            // scale.
            Assert.Equal(0.8f * rosso.scalaIngrandimentoTrail, rosso.trail.startWidth, 3);

            Prendi(PitturaPowerUp.TipoPowerUp.Velocita);
            Passi.Esegui(new[] { "drag", "JoystickRosso", "NordRosso" });
            Assert.True(rosso.powerUpVelocita);
            // While the speed power-up is active the roller's speed equals velocitaDurantePowerUp
            // divided by 60; after durataVelocita the power-up ends and the field has no power-up
            // left.
            Assert.Equal(rosso.velocitaDurantePowerUp / 60, rosso.myRigid.linearVelocity.magnitude, 2);
            Frames.Run(rosso.durataVelocita);
            Assert.False(rosso.powerUpVelocita);
            Assert.False(pittura.powerUpInCampo);
        }

        [Fact]
        public void LaCPUInsegueIlRulloRossoOIlPowerUpSecondoLaDifficolta()
        {
            var pittura = Avvia(Difficolta.Difficile);
            var blu = Rullo(pittura.rulloBlu);

            Assert.True(blu.giocatore.giocatoreCPU);
            // At hard difficulty the CPU first chases the red roller.
            Assert.Equal(pittura.rulloRosso, pittura.target);
            // Difficulty 1 and a 100 percent chance each second make a power-up appear within
            // three seconds, and the target switches to it.
            pittura.difficolta = 1;
            pittura.percentualePowerUpOgniSecondo = 100;
            Assert.True(Frames.RunUntil(() => pittura.powerUpInCampo, 3f));
            Assert.Equal(pittura.powerUp.transform, pittura.target);

            // The blue roller must get closer to its target within 0.3 seconds.
            var distanza = Vector3.Distance(blu.transform.position, pittura.target.position);
            Frames.Run(0.3f);
            Assert.True(Vector3.Distance(blu.transform.position, pittura.target.position) < distanza);
        }
    }
}
