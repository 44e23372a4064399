/*
 * Plays the DiscoDance game by tapping the red and blue pads in time with the notes, and checks
 * scoring, the off-beat tomato, the speed-up, lost notes and the CPU. Note gathers the notes of
 * both speakers, which the tests scan for the active one. Avvia loads the game with an optional
 * difficulty.
 */
using System.Linq;
using CalveNor.TalviDex.DiscoDance;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole della DiscoDance: la nota presa sulla pedana dà il punto, la pedana premuta fuori tempo tira un pomodoro
    /// e dà il punto all'avversario, il ritmo accelera e le note perse tornano alla pool, la CPU prende le note sulle
    /// sue pedane; ai punti per vincere la canzone finisce e il Controller dà la vittoria
    /// </summary>
    public class DiscoDanceTests : Mondo
    {
        private static ControllerDiscoDance Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("DiscoDance", difficolta);
            return Object.FindObjectOfType<ControllerDiscoDance>();
        }

        [Fact]
        public void LeNotePreseSullePedaneDannoIPuntiFinoAllaFineDellaCanzone()
        {
            var disco = Avvia();
            // Each player taps both of its pads in one step.
            const string R = "tap PedanaRossoSinistra tap PedanaRossoDestra", B = "tap PedanaBluSinistra tap PedanaBluDestra";

            // The waits shrink from 1.24 to 1.1 seconds to follow the notes as their rhythm speeds
            // up.
            Passi.Esegui($"wait 0.64 {R} wait 1.24 {B} wait 1.21 {R} wait 1.19 {R} wait 1.16 {R} wait 1.1 {R}".Split(' '));
            // Five red catches and one blue leave the score at 5 to 1, and the song is won.
            Assert.Equal((5, 1), (disco.punteggioRosso, disco.punteggioBlu));
            Assert.True(disco.vinto);

            // Four more seconds add no points, and the Controller shows Red's victory.
            Frames.Run(4f);
            Assert.Equal((5, 1), (disco.punteggioRosso, disco.punteggioBlu));
            Assert.Equal(1, Controller.Instance.redWinsCount);
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
        }

        [Fact]
        public void LaPedanaPremutaFuoriTempoTiraUnPomodoroEDaIlPuntoAllAvversario()
        {
            var disco = Avvia();
            NotaDiscoDance nota = null;
            // The test waits up to 3 seconds for the first note to become active.
            Frames.RunUntil(() => (nota = Note(disco).FirstOrDefault(n => n.transizione.isAttiva)) != null, 3f);
            // A note listed under the left speaker sends Red to the right pad, so the press comes
            // where no note is.
            var lato = disco.altoparlanteSinistra.noteInCuiCercare.Contains(nota) ? "Destra" : "Sinistra";

            Passi.Tap(Passi.Trova("PedanaRosso" + lato));
            // The off-beat press gives Blue the point and fires one tomato from the pool.
            Assert.Equal((0, 1), (disco.punteggioRosso, disco.punteggioBlu));
            Assert.Equal(1, disco.giocatoreRosso.poolPomodori.GetNumeroOggettiAttivi());

            Frames.Run(1f);
            // Within a second the tomato has returned to the pool and left a splash under the red
            // player.
            Assert.Equal(0, disco.giocatoreRosso.poolPomodori.GetNumeroOggettiAttivi());
            Assert.NotNull(disco.giocatoreRosso.transform.Find("Schizzo(Clone)"));
        }

        [Fact]
        public void IlRitmoAcceleraELeNotePerseTornanoAllaPoolSenzaPunti()
        {
            var disco = Avvia();
            // The starting speed and spawn interval, to compare after the notes have sped up.
            float velocita = disco.velocitaNote, intervallo = disco.intervalloSpawnNote;

            for (int i = 0; i < 8; i++)
            {
                Frames.Run(0.5f);
                // Every half second, at most one note is active.
                Assert.True(Note(disco).Count(n => n.transizione.isAttiva) <= 1);
            }
            // After four seconds the notes are faster and spawn more often.
            Assert.True(disco.velocitaNote > velocita);
            Assert.True(disco.intervalloSpawnNote < intervallo);
            // Notes nobody pressed give no points.
            Assert.Equal((0, 0), (disco.punteggioRosso, disco.punteggioBlu));
        }

        [Fact]
        public void LaCPUPrendeDaSolaLeNoteSulleSuePedane()
        {
            var disco = Avvia(Difficolta.Difficile);

            // Four seconds are enough for the hard CPU to catch at least two notes, with Red
            // untouched.
            Frames.Run(4f);
            Assert.True(disco.punteggioBlu >= 2);
            Assert.Equal(0, disco.punteggioRosso);
        }

        private static NotaDiscoDance[] Note(ControllerDiscoDance disco) =>
            disco.altoparlanteSinistra.noteInCuiCercare.Concat(disco.altoparlanteDestra.noteInCuiCercare).ToArray();
    }
}
