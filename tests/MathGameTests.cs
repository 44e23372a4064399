/*
 * Plays MathGame through the host with taps on answer buttons and simulated time, reading the
 * scores from MathController. Later tests call the question steps by hand, DefineNextOperation,
 * DefineAndShuffleAnswer and then ShowQuestion, and parse the shown text "a op b" to check the
 * answer and the buttons. Red and Blue each have their own answer buttons, named "Risposta" plus
 * the player and tagged correct or wrong.
 */
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.MathGame;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Le regole del MathGame: la prima risposta chiude la domanda e solo la giusta fa punto, il tempo della domanda,
    /// le operazioni e le risposte di ogni livello, la CPU che risponde dopo il suo tempo di reazione
    /// </summary>
    public class MathGameTests : Mondo
    {
        /// <summary>
        /// A null difficulty is passed on unchanged to ScegliGioco.
        /// </summary>
        private static MathGameLogic Avvia(Difficolta? difficolta = null)
        {
            Programma.Avvia();
            Programma.ScegliGioco("MathGame", difficolta);
            return Object.FindObjectOfType<MathGameLogic>();
        }

        /// <summary>
        /// Picks the first button whose name starts with "Risposta" plus the player's name and
        /// whose tag is the correct or the wrong one; First throws if none matches.
        /// </summary>
        private static GameObject Risposta(Giocatore giocatore, bool giusta) =>
            Object.FindObjectsOfType<ButtonAnswerHandler>().First(b => b.name.StartsWith("Risposta" + giocatore)
                && b.CompareTag(giusta ? CONSTS.ANSWER_CORRECT : CONSTS.ANSWER_WRONG)).gameObject;

        /// <summary>
        /// Red's score comes first and Blue's second.
        /// </summary>
        private static (int, int) Punti() => (Object.FindObjectOfType<MathController>().punteggioRosso, Object.FindObjectOfType<MathController>().punteggioBlu);

        [Fact]
        public void TreRisposteGiusteVinconoLaPartita()
        {
            Avvia();

            // Three correct Red taps, each followed by 2 seconds for the next question, end at 3
            // to 0 with one Red win counted.
            for (int domanda = 0; domanda < 3; domanda++)
            {
                Passi.Tap(Risposta(Giocatore.Rosso, true));
                Frames.Run(2f);
            }

            Assert.Equal((3, 0), Punti());
            Assert.Equal(1, Controller.Instance.redWinsCount);
        }

        [Fact]
        public void LaPrimaRispostaChiudeLaDomandaESoloLaGiustaFaPunto()
        {
            var logica = Avvia();
            var domanda = logica.mathQuestion;

            // Blue's wrong tap comes first and closes the question, so Red's correct tap after it
            // scores nothing; on the next question Blue is first and right, giving 0 to 1.
            Passi.Tap(Risposta(Giocatore.Blu, false));
            Passi.Tap(Risposta(Giocatore.Rosso, true));
            Assert.Equal((0, 0), Punti());
            Frames.Run(2f);
            Assert.NotEqual(domanda, logica.mathQuestion);
            Passi.Tap(Risposta(Giocatore.Blu, true));
            Passi.Tap(Risposta(Giocatore.Rosso, true));
            Assert.Equal((0, 1), Punti());
        }

        [Fact]
        public void SenzaRispostaAllaFineDelTempoSiPassaAllaDomandaDopo()
        {
            var logica = Avvia();
            var domanda = logica.mathQuestion;

            // Two seconds before the round's end the question is unchanged; three more seconds
            // pass the end, bringing a new question with no points scored.
            Frames.Run(ControllerLivello.DURATA_IN_SECONDI_DEL_ROUND - 2f);
            Assert.Equal(domanda, logica.mathQuestion);
            Frames.Run(3f);
            Assert.NotEqual(domanda, logica.mathQuestion);
            Assert.Equal((0, 0), Punti());
        }

        [Fact]
        public void OgniLivelloDaLeSueOperazioniConLaRispostaGiustaSuUnBottone()
        {
            var logica = Avvia();
            var animazioni = Object.FindObjectOfType<AnimationController>();
            var operatori = new Dictionary<MathLevel, HashSet<string>>();
            var posti = new HashSet<string>();

            foreach (var livello in new[] { MathLevel.easy, MathLevel.medium, MathLevel.hard })
            {
                animazioni.currentLevel = livello;
                operatori[livello] = new HashSet<string>();
                // 60 questions per level, 180 in all, each built by the three steps in order.
                for (int i = 0; i < 60; i++)
                {
                    logica.DefineNextOperation();
                    logica.DefineAndShuffleAnswer();
                    logica.ShowQuestion();
                    var parti = logica.mathQuestion.Split(' ');
                    // The text splits into the first number, the operator and the second number:
                    // "12 / 4" gives 12, "/" and 4, so the correct answer must be 3 and 12 % 4
                    // must be 0.
                    int a = int.Parse(parti[0]), b = int.Parse(parti[2]);
                    operatori[livello].Add(parti[1]);
                    Assert.Equal(parti[1] switch { "+" => a + b, "-" => a - b, "x" => a * b, _ => a / b }, logica.correctAnswer);
                    if (parti[1] == "/") Assert.Equal(0, a % b);
                    var giusta = Risposta(Giocatore.Rosso, true);
                    var sbagliata = Risposta(Giocatore.Rosso, false);
                    Assert.Equal(logica.correctAnswer.ToString(), giusta.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
                    Assert.NotEqual(logica.correctAnswer.ToString(), sbagliata.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
                    // The last character of a button's name gives its place; Red's and Blue's
                    // correct answers must share it, and across all questions exactly two places
                    // appear.
                    Assert.Equal(giusta.name[^1], Risposta(Giocatore.Blu, true).name[^1]);
                    posti.Add(giusta.name);
                }
            }

            // Ordinal order puts "+", "-" and "/" before "x".
            Assert.Equal(new[] { "+", "-" }, operatori[MathLevel.easy].OrderBy(o => o, System.StringComparer.Ordinal));
            Assert.Equal(new[] { "+", "-", "/", "x" }, operatori[MathLevel.hard].OrderBy(o => o, System.StringComparer.Ordinal));
            Assert.Equal(2, posti.Count);
        }

        [Fact]
        public void LeRisposteSbagliateStannoAttornoAllaRispostaDellaNuovaDomanda()
        {
            var logica = Avvia();
            Object.FindObjectOfType<AnimationController>().currentLevel = MathLevel.hard;

            for (int i = 0; i < 40; i++)
            {
                logica.DefineNextOperation();
                logica.DefineAndShuffleAnswer();
                logica.ShowQuestion();
                // Il 20% della risposta giusta, sopra e sotto (mai sotto zero), e almeno 4 numeri
                int scarto = (int)(logica.correctAnswer * 0.2f), minimo = Mathf.Max(logica.correctAnswer - scarto, 0);
                int massimo = Mathf.Max(logica.correctAnswer + scarto, minimo + 4);
                int sbagliata = int.Parse(Risposta(Giocatore.Rosso, false).GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
                Assert.InRange(sbagliata, minimo, massimo - 1);
            }
        }

        [Fact]
        public void LaCPURispondeDopoIlSuoTempoDiReazione()
        {
            // At Difficile the CPU plays Blue: there are no points at the start, and Blue has one
            // point after 3 seconds.
            Avvia(Difficolta.Difficile);

            Assert.Equal((0, 0), Punti());
            Frames.Run(3f);
            Assert.Equal((0, 1), Punti());
        }
    }
}
