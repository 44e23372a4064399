using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.MathGame
{
    public class MathController : ControllerLivello
    {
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
        }
        private void Update()
        {
        }

        public void PlayCorrectAnswerSound()
        {
            GenericFunctions.instance.PlayRandomSound(
                correctAnswerSound, 0.9f, 1.1f, 1f);
        }
        
        public void PlayWrongAnswerSound()
        {
            GenericFunctions.instance.PlayRandomSound(
                wrongAnswerSound, 0.7f, 1f, 1f);
        }
        
        public void BotActionThisRound()
        {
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
                int ID = mathGameLogic.correctAnswer == Int32.Parse(blueButtons[0].
                    GetComponentInChildren<TMPro.TextMeshProUGUI>().text) ? 0:1;
                MathEvents.current.OnSelectAnswer(mathGameLogic.correctAnswer, blueButtons[ID]);
            }
            else // Seleziona risposta sbagliata
            {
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
            botCorrectAnswer = CanBotAnswerCorrect();
            calculatedBotReaction = CalculateBotReaction();
            while (calculatedBotReaction < maxReactionTime)
            {
                if (isBotBlocked)
                    yield break;
                yield return null;
                calculatedBotReaction -= Time.deltaTime;
            }
            BotSolveQuestion(botCorrectAnswer);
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
            definedCorrectAnswerChance = Random.Range(0, 100);
            if (definedCorrectAnswerChance > chanceOfCorrectAnswerEasy)
                return false;
            return true;
        }
        
        private float CalculateBotReaction()
        {
            if (botCorrectAnswer)
            {
                return Random.Range(baseBotReaction.x, baseBotReaction.y);
            }

            return Random.Range(baseBotReaction.x + maxReactionTime, 
                baseBotReaction.y + maxReactionTime);
        }
    }
}
