/*
 * Builds the MathGame prefab: a canvas with one answer area per player, each holding a question
 * text and a container of two answer buttons. The root also gets particle effects, a bot panel and
 * the three controller components. The player loop gathers question texts, answer texts,
 * containers and buttons into lists. Only after the loop ends are those lists passed to
 * MathController, MathGameLogic and AnimationController through Imposta, by field name. Every
 * button's handler points at the same logic, controller, animation and effect objects, and its
 * click is wired as a persistent listener.
 */
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.MathGame;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using static Host.Costruttore;

namespace Host
{
    public static partial class Giochi
    {
        /// <summary>
        /// MathGame: la stessa operazione ai due giocatori, Rosso in basso e Blu in alto (girato); ognuno ha due bottoni di
        /// risposta ("RispostaRosso0", "RispostaRosso1", "RispostaBlu0", "RispostaBlu1", da sinistra) con il numero scritto
        /// nel figlio "Testo"; la prima risposta chiude la domanda, la giusta fa punto.
        /// </summary>
        private static GameObject MathGame()
        {
            var radice = Frames.CreatePrefab("MathGame");
            var canvas = Canvas("MathCanvas", radice.transform);
            var pannelloCPU = OggettoUI("PannelloCPU", canvas.transform);
            var minigiochi = Oggetto("Minigiochi", radice.transform);
            var effettoGiusto = Oggetto("EffettoGiusto", radice.transform, typeof(ParticleSystem));
            var effettoSbagliato = Oggetto("EffettoSbagliato", radice.transform, typeof(ParticleSystem));
            var math = radice.AddComponent<MathController>();
            var logica = radice.AddComponent<MathGameLogic>();
            var animazioni = radice.AddComponent<AnimationController>();
            var domande = new List<TextMeshProUGUI>();
            var testi = new Dictionary<Giocatore, TextMeshProUGUI[]>();
            var contenitori = new List<ContainerAnimation>();
            var bottoni = new List<GameObject>();
            // Red is built before Blue, so every list filled here holds Red's entries first. That
            // is why bottoni.Skip(2) below picks exactly Blue's two buttons, and why the question
            // and container arrays come out in Red, Blue order.
            foreach (var giocatore in new[] { Giocatore.Rosso, Giocatore.Blu })
            {
                var area = OggettoUI("Area" + giocatore, canvas.transform);
                area.tag = giocatore == Giocatore.Rosso ? CONSTS.GENERAL_TAG_FIRST_PLAYER : CONSTS.GENERAL_TAG_SECOND_PLAYER;
                // Red's area sits 500 units below the canvas centre and Blue's 500 above. Blue's
                // area is also turned 180 degrees so its question and buttons face the player
                // across the top.
                area.transform.localPosition = new Vector3(0, giocatore == Giocatore.Rosso ? -500 : 500, 0);
                if (giocatore == Giocatore.Blu) area.transform.localRotation = Quaternion.Euler(0, 0, 180);
                domande.Add(Scritta("Domanda" + giocatore, area.transform));
                var contenitore = OggettoUI("Risposte" + giocatore, area.transform).AddComponent<ContainerAnimation>();
                var posto = OggettoUI("PostoRisposte" + giocatore, area.transform);
                // The container and its PostoRisposte placeholder share the local position (0,
                // -200). So the placeholder, later given to the animation controller as the
                // original answer position, marks where the container starts.
                contenitore.transform.localPosition = posto.transform.localPosition = new Vector3(0, -200, 0);
                Imposta(contenitore, "animationController", animazioni);
                contenitore.buttonObjects = new List<GameObject>();
                testi[giocatore] = new TextMeshProUGUI[2];
                for (int i = 0; i < 2; i++)
                {
                    var bottone = Bottone("Risposta" + giocatore + i, contenitore.transform, null);
                    // x = i * 400 - 200 puts button 0 at -200 and button 1 at 200 inside the
                    // container.
                    bottone.transform.localPosition = new Vector3(i * 400 - 200, 0, 0);
                    // Each button carries a CanvasGroup; the same buttons are later passed to the
                    // animation controller as animatedObjectsCanvasGroup, next to
                    // blockedButtonAlphaValue.
                    bottone.gameObject.AddComponent<CanvasGroup>();
                    // The answer text for button i is stored at index i, so testi[giocatore][0]
                    // and [1] line up with the buttons at x -200 and 200.
                    testi[giocatore][i] = Scritta("Testo", bottone.transform);
                    var risposta = bottone.gameObject.AddComponent<ButtonAnswerHandler>();
                    foreach (var (campo, valore) in new (string, object)[] { ("player", giocatore), ("mathGameLogicController", logica),
                        ("mathController", math), ("containerLogic", contenitore), ("animationController", animazioni),
                        ("correctAnswerParticleEffect", effettoGiusto.GetComponent<ParticleSystem>()),
                        ("wrongAnswerParticleEffect", effettoSbagliato.GetComponent<ParticleSystem>()) })
                        Imposta(risposta, campo, valore);
                    // AddPersistentListener stores the click target in the button's serialized
                    // onClick, so the wiring is saved with the prefab. The call comes from
                    // UnityEditor and so runs only in the editor.
                    UnityEventTools.AddPersistentListener(bottone.onClick, risposta.SelectAnwers);
                    contenitore.buttonObjects.Add(bottone.gameObject);
                    bottoni.Add(bottone.gameObject);
                }
                // Button 0 starts as the container's selected button.
                contenitore.selectedButton = contenitore.buttonObjects[0];
                contenitori.Add(contenitore);
                Imposta(animazioni, giocatore == Giocatore.Rosso ? "redAnswersToAnimate" : "blueAnswersToAnimate", contenitore.transform);
                Imposta(animazioni, giocatore == Giocatore.Rosso ? "redAnswerOriginalPosition" : "blueAnswerOriginalPosition", posto.transform);
            }

            math.punteggioPerVincere = 3;
            // Bot reaction ranges shrink from (4, 6) on easy to (1.5, 2.5) on hard, while the
            // chance of a correct bot answer rises from 50 to 70 to 90.
            foreach (var (campo, valore) in new (string, object)[] { ("mathCanvas", canvas), ("mathGameLogic", logica),
                ("animationController", animazioni), ("botPanel", pannelloCPU), ("blueButtons", bottoni.Skip(2).ToList()),
                ("easyBotReaction", new Vector2(4, 6)), ("mediumBotReaction", new Vector2(2.5f, 4)), ("hardBotReaction", new Vector2(1.5f, 2.5f)),
                ("chanceOfCorrectAnswerEasy", 50f), ("chanceOfCorrectAnswerMedium", 70f), ("chanceOfCorrectAnswerHard", 90f),
                ("correctAnswerSound", Suono("giusta")), ("wrongAnswerSound", Suono("sbagliata")),
                ("minigameManager", minigiochi.AddComponent<MinigameManager>()) })
                Imposta(math, campo, valore);
            // The logic gets both question texts, both per-player text arrays and both containers.
            // Task ranges widen with difficulty, from 1..10 on easy to 10..100 on hard, and
            // divisions have their own narrower ranges.
            foreach (var (campo, valore) in new (string, object)[] { ("mathController", math), ("animationController", animazioni),
                ("mathQuestionText", domande.ToArray()), ("redPlayerAnswersText", testi[Giocatore.Rosso]),
                ("bluePlayerAnswersText", testi[Giocatore.Blu]), ("containers", contenitori.ToArray()),
                ("easyTaskRange", new Vector2Int(1, 10)), ("mediumTaskRange", new Vector2Int(5, 50)), ("hardTaskRange", new Vector2Int(10, 100)),
                ("answerRangePercentage", 0.2f), ("divisionChance", 20f), ("easyDivisionRange", new Vector2Int(1, 5)),
                ("mediumDivisionRange", new Vector2Int(2, 6)), ("hardDivisionRange", new Vector2Int(2, 10)) })
                Imposta(logica, campo, valore);
            animazioni.mathController = math;
            animazioni.minMaxCooldownAnimation = new Vector2(0.5f, 1f);
            animazioni.blockedButtonAlphaValue = 0.5f;
            animazioni.winScreenCallbackTime = 1f;
            foreach (var (campo, valore) in new (string, object)[] { ("taskAnimationDuration", 0.5f), ("answersAnimationDuration", 0.5f),
                ("animationCurve", TipoCurvaAnimazione.Smooth), ("animatedObjectsCanvasGroup", bottoni), ("tasksToAnimate", new RectTransform[0]) })
                Imposta(animazioni, campo, valore);
            // The effects and bot panel are switched off only after their components were fetched
            // and handed out, so the prefab starts with them hidden.
            effettoGiusto.SetActive(false);
            effettoSbagliato.SetActive(false);
            pannelloCPU.SetActive(false);
            return radice;
        }
    }
}
