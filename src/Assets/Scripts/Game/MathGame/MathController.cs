/*
 * Runs a timed math round for two sides, optionally against a CPU opponent, on top of
 * ControllerLivello. Inizializza picks the difficulty level and bot timing, then has MathGameLogic
 * prepare the first question. Update counts each question down, and when time runs out
 * GenerateNewQuestion closes it and RestartLevel shows the next one after nextAnswerTime. When CPU
 * is set, each shown question starts a bot loop: it waits a random reaction time, presses a blue
 * button through MathEvents, and retries every half second until isBotBlocked is set.
 * StopBotFromAnswering calls StopAllCoroutines, so closing a question also cancels any coroutine
 * running on this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.MathGame
{
    public class MathController : ControllerLivello
    {
        /// <summary>
        /// When true, the bot coroutines exit and BotSolveQuestion does nothing; it is set when a
        /// question closes and cleared only in RestartLevelCoroutine, and only when CPU is on.
        /// </summary>
        [HideInInspector] public bool isBotBlocked;
        [SerializeField] private Canvas mathCanvas;
        [SerializeField] private Camera canvasCamera;
        [SerializeField] private MathGameLogic mathGameLogic;
        [SerializeField] private AnimationController animationController;
        [Tooltip("Delay before start mathCanvas animation")]
        public float delayBeforeAnimationStart = 0.5f;
        [Tooltip("Time before let another answer in seconds")]
        public float nextAnswerTime = 1;
        [SerializeField][Header("Bot")] private GameObject botPanel;
        [SerializeField] private List<GameObject> blueButtons;
        /// <summary>
        /// x and y bound the bot's random reaction time in seconds; the pair matching the
        /// difficulty is copied into baseBotReaction.
        /// </summary>
        [SerializeField] private Vector2 easyBotReaction;
        [SerializeField] private Vector2 mediumBotReaction;
        [SerializeField] private Vector2 hardBotReaction;
        [SerializeField] private float maxEasyReaction;
        [SerializeField] private float maxMediumReaction;
        [SerializeField] private float maxHardReaction;
        [SerializeField][Range(0, 100)] private float chanceOfCorrectAnswerEasy;
        [SerializeField][Range(0, 100)] private float chanceOfCorrectAnswerMedium;
        [SerializeField][Range(0, 100)] private float chanceOfCorrectAnswerHard;
        private Vector2 baseBotReaction;
        private float calculatedBotReaction;
        private float definedCorrectAnswerChance;
        private bool botCorrectAnswer;
        private float maxReactionTime;
        [SerializeField] private AudioClip correctAnswerSound;
        [SerializeField] private AudioClip wrongAnswerSound;
        [SerializeField] private MinigameManager minigameManager;
        [Tooltip("The object of the circle mechanic in play, if any")]
        [SerializeField] private GameObject circleMechanic;
        [HideInInspector] public bool rectMechanicActive;
        /// <summary>
        /// Seconds left on the current question, counted down per frame by Update and reset to
        /// DURATA_IN_SECONDI_DEL_ROUND.
        /// </summary>
        [HideInInspector] public float remainingTime;
        [HideInInspector] public bool IsRedQuestion;
        [HideInInspector] public bool IsCorrectAnswer;
        /// <summary>
        /// Set when a question closes so that Update does not close it again every frame;
        /// RestartLevelCoroutine clears it once the next question is shown.
        /// </summary>
        [HideInInspector] public bool CalledGenerateNewQuestionMethod;
        [HideInInspector] public bool AreAnswersAreadyAnimating;

        private void Awake()
        {
            mathCanvas.worldCamera = canvasCamera;
        }

        public override void Start()
        {
            base.Start();
        }

        public override void Inizializza()
        {
            animationController.mathController = this;
            base.Inizializza();
            // currentLevel must be set before DefineNextOperation, which reads it to pick
            // operators and number ranges.
            animationController.currentLevel = ByDifficulty(MathLevel.easy, MathLevel.medium, MathLevel.hard);
            baseBotReaction = ByDifficulty(easyBotReaction, mediumBotReaction, hardBotReaction);
            botPanel.SetActive(CPU);
            remainingTime = DURATA_IN_SECONDI_DEL_ROUND;
            // The operation is defined first because DefineAndShuffleAnswer builds the wrong
            // answers around the new correctAnswer.
            mathGameLogic.DefineNextOperation();
            mathGameLogic.DefineAndShuffleAnswer();
        }
        private void Update()
        {
            // Finito il tempo della domanda senza risposte nessuno fa punto: si passa alla prossima
            if (!animationController.canAnswer || CalledGenerateNewQuestionMethod || vinto)
                return;
            remainingTime -= Time.deltaTime;
            if (remainingTime > 0)
                return;
            // A timeout counts as a wrong answer, so the wrong-answer sound plays.
            IsCorrectAnswer = false;
            CalledGenerateNewQuestionMethod = true;
            // GenerateNewQuestion runs before RestartLevel because its StopAllCoroutines would
            // otherwise cancel the restart coroutine that was just started.
            GenerateNewQuestion();
            RestartLevel(nextAnswerTime);
        }

        /// <summary>
        /// La domanda è chiusa (risposta o tempo finito): il suono della risposta, il bot si ferma, si definisce la prossima operazione
        /// </summary>
        public void GenerateNewQuestion()
        {
            if (IsCorrectAnswer)
                PlayCorrectAnswerSound();
            else
                PlayWrongAnswerSound();
            isBotBlocked = true;
            StopBotFromAnswering();
            mathGameLogic.DefineNextOperation();
            mathGameLogic.DefineAndShuffleAnswer();
        }

        /// <summary>
        /// Dopo delay la prossima domanda va ai due giocatori con il suo tempo, e si può rispondere (anche il bot)
        /// </summary>
        public void RestartLevel(float delay)
        {
            StartCoroutine(RestartLevelCoroutine(delay));
        }

        private IEnumerator RestartLevelCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            // If the match was won during the delay, the next question is never shown.
            if (vinto)
                yield break;
            mathGameLogic.ShowQuestion();
            remainingTime = DURATA_IN_SECONDI_DEL_ROUND;
            CalledGenerateNewQuestionMethod = false;
            // Without a CPU opponent the bot stays blocked, so its coroutines and BotSolveQuestion
            // stay inert.
            isBotBlocked = !CPU;
            if (CPU)
                BotActionThisRound();
        }

        public MinigameManager MinigameManager()
        {
            return minigameManager;
        }

        public GameObject CircleMechanicIteration()
        {
            return circleMechanic;
        }

        public void RevertRect()
        {
            rectMechanicActive = false;
        }

        public void GoBackToOriginalPosition()
        {
            rectMechanicActive = false;
        }

        /// <summary>
        /// Il valore della difficoltà scelta nel menu
        /// </summary>
        private T ByDifficulty<T>(T easy, T medium, T hard)
        {
            // Any difficulty other than Facile or Medio falls through to the hard value.
            return impostazioneDifficolta == Difficolta.Facile ? easy : impostazioneDifficolta == Difficolta.Medio ? medium : hard;
        }

        public void PlayCorrectAnswerSound()
        {
            AudioManager.Instance.Play(
                correctAnswerSound, 1f, 0.1f, 1f);
        }
        
        public void PlayWrongAnswerSound()
        {
            AudioManager.Instance.Play(
                wrongAnswerSound, 0.85f, 0.15f, 1f);
        }
        
        public void BotActionThisRound()
        {
            // botCorrectAnswer still holds the previous attempt's draw here, because the new draw
            // happens afterwards in BotNextActionsCoroutine. CalculateBotReaction adds
            // maxReactionTime only when the new draw is wrong.
            if (botCorrectAnswer == false)
            {
                maxReactionTime = nextAnswerTime;
            }
            else
            {
                maxReactionTime = 0.1f;
            }
            StartCoroutine(BotNextActionsCoroutine());
        }
        
        public void BotSolveQuestion(bool selectCorrectAnswer)
        {
            if (isBotBlocked)
                return;
            if (selectCorrectAnswer)
            {
                // Finds the blue button whose label parses to the correct answer; Int32.Parse
                // throws if a label is not an integer.
                int ID = blueButtons.FindIndex(b => mathGameLogic.correctAnswer == Int32.Parse(b.
                    GetComponentInChildren<TMPro.TextMeshProUGUI>().text));
                MathEvents.current.OnSelectAnswer(mathGameLogic.correctAnswer, blueButtons[ID]);
            }
            else // Seleziona risposta sbagliata
            {
                // Uses the first button unless it shows the correct answer, in which case it uses
                // the second.
                int wrongID = mathGameLogic.correctAnswer == Int32.Parse(blueButtons[0].
                    GetComponentInChildren<TMPro.TextMeshProUGUI>().text) ? 1:0;
                MathEvents.current.OnSelectAnswer(mathGameLogic.correctAnswer, blueButtons[wrongID]);
            }
        }

        public void StopBotFromAnswering()
        {
            StopAllCoroutines();
        }
        
        private IEnumerator BotNextActionsCoroutine()
        {
            // Each attempt redraws both correctness and reaction time.
            botCorrectAnswer = CanBotAnswerCorrect();
            calculatedBotReaction = CalculateBotReaction();
            // The wait is counted down frame by frame, so a block set mid-wait ends the coroutine
            // without answering.
            while (calculatedBotReaction > 0)
            {
                if (isBotBlocked)
                    yield break;
                yield return null;
                calculatedBotReaction -= Time.deltaTime;
            }
            BotSolveQuestion(botCorrectAnswer);
            // After answering, the bot rests 0.5 s and tries again unless the question has closed,
            // so after a wrong pick it keeps trying.
            StartCoroutine(BotRestBeforeNextQuestionCoroutine());
        }
        
        private IEnumerator BotRestBeforeNextQuestionCoroutine()
        {
            yield return new WaitForSeconds(0.5f);
            if (isBotBlocked)
                yield break;
            BotActionThisRound();
        }
        
        private bool CanBotAnswerCorrect()
        {
            // Integer Random.Range excludes 100, so the roll is 0 to 99; with a chance of 70,
            // rolls 0 to 70 succeed, which is 71 of 100.
            definedCorrectAnswerChance = Random.Range(0, 100);
            if (definedCorrectAnswerChance > ByDifficulty(chanceOfCorrectAnswerEasy, chanceOfCorrectAnswerMedium, chanceOfCorrectAnswerHard))
                return false;
            return true;
        }
        
        private float CalculateBotReaction()
        {
            if (botCorrectAnswer)
            {
                return Random.Range(baseBotReaction.x, baseBotReaction.y);
            }

            // Float Random.Range includes both ends. With base (1, 2) and maxReactionTime 1, a
            // wrong answer comes after 2 to 3 seconds and a correct one after 1 to 2.
            return Random.Range(baseBotReaction.x + maxReactionTime, 
                baseBotReaction.y + maxReactionTime);
        }
    }
}
