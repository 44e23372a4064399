/*
 * Plays DotsBoxes by tapping named lines, and checks box scoring, the extra turn, two boxes from
 * one line, the game ending at five boxes and the CPU taking the box with three lines. Line
 * objects are named "Linea" followed by a V or O and two digits, boxes "Casella" plus two digits.
 * Gioca waits 0.7 seconds after each tap so turns and the CPU can act.
 */
using System.Linq;
using CalveNor.TalviDex.DotsBoxes;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole di DotsBoxes: chi chiude una casella fa il punto e rigioca (una linea può chiuderne due), a cinque
    /// caselle la partita è decisa e il resto del tavolo si gioca da solo, la CPU prende la casella con tre linee
    /// </summary>
    public class DotsBoxesTests : Mondo
    {
        private static DotsBoxesController Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("DotsBoxes", difficolta);
            return Object.FindObjectOfType<DotsBoxesController>();
        }

        private static void Gioca(params string[] linee)
        {
            foreach (var linea in linee) Passi.Esegui(new[] { "tap", "Linea" + linea, "wait", "0.7" });
        }

        /// <summary>
        /// Finds the named object in the scene and returns its component of type T.
        /// </summary>
        private static T Componente<T>(string nome) where T : Component => Passi.Trova(nome).GetComponent<T>();

        /// <summary>
        /// True only when every board component, line or box, is completed.
        /// </summary>
        private static bool TavoloPieno() => Object.FindObjectsOfType<BoardComponent>().All(c => c.IsCompleted);

        [Fact]
        public void IlRossoArrivaACinqueCaselleEVinceMentreIlRestoDelTavoloSiGiocaDaSolo()
        {
            var dotsBoxes = Avvia();

            // A set sequence of 21 taps, with no CPU, that brings Red to five boxes.
            Gioca("V03", "O21", "O00", "V00", "V02", "O11", "V13", "V20", "V10", "V21", "V23", "O22", "O10", "V01", "O01",
                "V11", "V12", "O20", "O30", "O12", "O02");
            // 1.5 seconds let the rest of the board play itself out.
            Frames.Run(1.5f);

            // Red ends on 5 and Blue on 2.
            Assert.Equal((5, 2), (dotsBoxes.punteggioRosso, dotsBoxes.punteggioBlu));
            Assert.True(TavoloPieno());
            Assert.True(Controller.Instance.vittoriaRossa.activeSelf);
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void ChiChiudeCaselleFaPuntoERigiocaChiNonNeChiudePassaIlTurno()
        {
            var dotsBoxes = Avvia();

            // Il Rosso chiude le due caselle in alto a sinistra con V01 e rigioca O21: poi il Blu chiude la casella 10
            Gioca("O00", "O10", "V00", "O01", "O11", "V02", "V01", "O21", "V10", "V11", "O00", "O20");

            // Red has 2 boxes and Blue 1, box 11 is still open and the game is not over.
            Assert.Equal((2, 1), (dotsBoxes.punteggioRosso, dotsBoxes.punteggioBlu));
            Assert.True(Componente<BoardBox>("Casella01").IsCompleted);
            Assert.True(Componente<BoardBox>("Casella10").IsCompleted);
            Assert.False(Componente<BoardBox>("Casella11").IsCompleted);
            Assert.False(dotsBoxes.vinto);
        }

        [Fact]
        public void LaCPUDifficilePrendeLaCasellaConTreLinee()
        {
            Avvia(Difficolta.Difficile);
            // Three sides of box 11 are completed directly in red, without turns.
            foreach (var linea in new[] { "O11", "O21", "V11" }) Componente<BoardLine>("Linea" + linea).LineIsCompleted(Color.red);

            // The CPU's turn is started by hand, and it plays its line on the spot.
            Object.FindObjectOfType<DotsBoxesCPU>().StartTurnCPU();

            // The CPU closes box 11 with its fourth side, V12.
            Assert.True(Componente<BoardLine>("LineaV12").IsCompleted);
            Assert.True(Componente<BoardBox>("Casella11").IsCompleted);
            // V12 also borders box 12, which now has one of its lines.
            Assert.Equal(1, Componente<BoardBox>("Casella12").NumberOfLinesCompleted);
        }

        [Fact]
        public void ControLaCPULaPartitaArrivaAUnVincitore()
        {
            var dotsBoxes = Avvia(Difficolta.Medio);
            // A fixed random seed makes the CPU's choices repeat between runs.
            Random.InitState(7);

            // Substring(5) cuts the five letters of "Linea", leaving the sorted line codes.
            var tutte = Object.FindObjectsOfType<BoardLine>().Select(l => l.name.Substring(5)).OrderBy(n => n).ToArray();
            for (int giro = 0; giro < 5 && !dotsBoxes.vinto; giro++)
                foreach (var linea in tutte.Where(l => !Componente<BoardLine>("Linea" + l).IsCompleted)) Gioca(linea);
            // 1.5 seconds let the board finish playing itself.
            Frames.Run(1.5f);

            Assert.True(dotsBoxes.vinto);
            Assert.True(TavoloPieno());
            // Exactly one victory was counted, for whichever side won.
            Assert.Equal(1, Controller.Instance.redWinsCount + Controller.Instance.blueWinsCount);
            // The winner has at least five boxes.
            Assert.True(Mathf.Max(dotsBoxes.punteggioRosso, dotsBoxes.punteggioBlu) >= 5);
        }
    }
}
