/*
 * Generates a random arithmetic question for two players and puts it on their answer buttons.
 * DefineNextOperation picks the operand ranges and the operator from the animation controller's
 * current level. It then builds the question text and correctAnswer, and sets the spread used for
 * wrong answers. DefineAndShuffleAnswer needs that answer and spread to draw three distinct wrong
 * answers, and ShowQuestion writes the question and all answers to both players' buttons, so the
 * three must run in that order. Start only waits on a randomly timed cooldown before asking the
 * animation controller to play its out animation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SKUnityToolkit;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.MathGame
{
    public partial class MathGameLogic : MonoBehaviour
    {
        #region enum

        enum MathOperators
        {
            subtraction,
            addition,
            division,
            multiplication
        }

        #endregion

        #region Variables

        /// <summary>
        /// Written by the question builders and read by DefineAndShuffleAnswer and ShowQuestion; it
        /// also scales the wrong-answer spread.
        /// </summary>
        [HideInInspector] public int correctAnswer;
        [HideInInspector] public string mathQuestion;
        [Tooltip("Both players answer the same question together")]
        public bool isCooperative;
        [SerializeField] private MathController mathController;
        [SerializeField] private AnimationController animationController;
        [SerializeField] private TextMeshProUGUI[] mathQuestionText;
        [SerializeField] private TextMeshProUGUI[] bluePlayerAnswersText;
        [SerializeField] private TextMeshProUGUI[] redPlayerAnswersText;
        [SerializeField] private ContainerAnimation[] containers;
        private MathOperators operators;
        private int firstValue;
        private int secondValue;
        [Space(10)][SerializeField] private Vector2Int easyTaskRange;
        [SerializeField] private Vector2Int mediumTaskRange;
        [SerializeField] private Vector2Int hardTaskRange;
        [Tooltip("Percentage added or subtracted from correct answer")]
        [Space(10)][SerializeField][Range(0, 1)] private float answerRangePercentage;
        [Tooltip("Chance of a division question in percentage")]
        [Space(10)][Range(1, 100)][SerializeField] private float divisionChance;
        [Tooltip("In easy no division")]
        [SerializeField] private Vector2Int easyDivisionRange;
        [Tooltip("In medium the range have max value very low")]
        [SerializeField] private Vector2Int mediumDivisionRange;
        [Tooltip("The values can't be negative and the result of the division have a decimal part")]
        [SerializeField] private Vector2Int hardDivisionRange;
        
        /// <summary>
        /// DefineNextOperation copies the level's ranges into these, and the question builders read
        /// them instead of the per-level fields.
        /// </summary>
        private Vector2Int definedRange;
        private Vector2Int definedDivisionRange;
        private int definedAnswerRange;
        private Cooldown cooldownObject;
        private List<int> answersList;

        #endregion

        public void Start()
        {
            // The cooldown length is drawn between the controller's minimum and maximum, so the
            // delay before the out animation differs from run to run.
            cooldownObject = new Cooldown(Random.Range(
                animationController.minMaxCooldownAnimation.x,
                animationController.minMaxCooldownAnimation.y));
            StartCoroutine(WaitForCooldownEnd());
        }
        
        private void SubtractionOrAdditionQuestion()
        {
            // Random.Range with ints excludes the upper bound, so operands fall from
            // definedRange.x up to definedRange.y minus one.
            firstValue = Random.Range(definedRange.x, definedRange.y);
            secondValue = Random.Range(definedRange.x, definedRange.y);
            switch (operators)
            {
                case MathOperators.subtraction:
                    int larger = Mathf.Max(firstValue, secondValue);
                    int smaller = Mathf.Min(firstValue, secondValue);
                    // 1-(-1) = 2, I prefer not to deal with mixed math problems
                    // Eg: 3+-4=-1, 3-4=-1
                    if (smaller < 0)
                    {
                        correctAnswer = firstValue + secondValue;
                        mathQuestion = firstValue + " + " + secondValue;
                        break;
                    }
                    // Here both values are non-negative and the larger one is written first, so
                    // the answer is never negative. For example, 3 and 8 give "8 - 3" = 5.
                    correctAnswer = larger - smaller;
                    mathQuestion = larger + " - " + smaller;
                    break;
                case MathOperators.addition:
                    correctAnswer = firstValue + secondValue;
                    mathQuestion = firstValue + " + " + secondValue;
                    break;
            }
        }

        private void MultiplicationOrDivisionQuestion()
        {
            switch (operators)
            {
                case MathOperators.multiplication:
                    firstValue = Random.Range(definedRange.x, definedRange.y);
                    // A one-digit first factor, ignoring sign, may be multiplied by up to
                    // easyTaskRange.y minus one. A wider factor only gets 1 to 4, so 23 gives at
                    // most 23 x 4 = 92.
                    int secondRange = positiveDigit(firstValue) == 1 ?
                        easyTaskRange.y:5;
                    secondValue = Random.Range(1, secondRange);
                    correctAnswer = firstValue * secondValue;
                    mathQuestion = firstValue + " x " + secondValue;
                    break;
                case MathOperators.division:
                    // The divisor and quotient are drawn first and the dividend is their product,
                    // so the division comes out whole. For example, divisor 4 and answer 6 give
                    // "24 / 4".
                    secondValue = Random.Range(definedDivisionRange.x, definedDivisionRange.y);
                    correctAnswer = Random.Range(1, easyTaskRange.y);
                    firstValue = correctAnswer * secondValue;
                    mathQuestion = firstValue + " / " + secondValue;
                    break;
            }
        }

        public void DefineAndShuffleAnswer()
        {
            // Rebuilds the whole list whenever the check at the end finds a repeated value.
            do
            {
                answersList = new List<int>();
                // Clamping at zero keeps every wrong answer non-negative, even when correctAnswer
                // is negative.
                int minRange = correctAnswer - definedAnswerRange;
                if (minRange < 0)
                    minRange = 0;
                int maxRange = correctAnswer + definedAnswerRange;
                // The exclusive range must hold at least four values, so at least three differ
                // from correctAnswer and the loop below can finish. For example, correctAnswer 2
                // with a spread of 0 gives candidates 2 to 5 and wrong answers 3, 4 and 5.
                if (maxRange - minRange < 4)
                    maxRange = minRange + 4;
                while (answersList.Count != 3)
                {
                    int answer = Random.Range(minRange, maxRange);
                    // Skipping repeats and the correct value means the list ends with three
                    // distinct wrong answers.
                    if (!answersList.Contains(answer) && answer != correctAnswer)
                        answersList.Add(answer);
                }
                answersList.Shuffle();
            } while (answersList.Distinct().Count() != answersList.Count);
        }

        public void DefineNextOperation()
        {
            if (animationController.currentLevel == MathLevel.easy)
            {
                definedRange = easyTaskRange;
                definedDivisionRange = easyDivisionRange;
                // Easy levels produce only addition or subtraction, each with equal odds.
                operators = Random.Range(0, 2) == 0 ? MathOperators.subtraction : MathOperators.addition;
            }
            else
            {
                int choiceDivision = Random.Range(0, 100);
                bool divisionQuestion = choiceDivision < divisionChance;
                if (divisionQuestion)
                {
                    operators = MathOperators.division;
                }
                else
                {
                    int choiceMath = Random.Range(0, 2);
                    operators = choiceMath == 0 ? MathOperators.subtraction : MathOperators.addition;
                    // Replaces the addition or subtraction choice one time in three. Outside
                    // division, this makes subtraction, addition and multiplication equally
                    // likely.
                    if (Random.Range(0, 3) == 0)
                        operators = MathOperators.multiplication;
                }
                // Any level other than medium or hard keeps the ranges set by the previous call.
                if (animationController.currentLevel == MathLevel.medium)
                {
                    definedRange = mediumTaskRange;
                    definedDivisionRange = mediumDivisionRange;
                }
                else if (animationController.currentLevel == MathLevel.hard)
                {
                    definedRange = hardTaskRange;
                    definedDivisionRange = hardDivisionRange;
                }
            }
            if (operators == MathOperators.subtraction ||
                operators == MathOperators.addition)
            {
                SubtractionOrAdditionQuestion();
            }
            else if (operators == MathOperators.division ||
                operators == MathOperators.multiplication)
            {
                MultiplicationOrDivisionQuestion();
            }
            // The cast truncates toward zero. An answer of 7 with 0.25 gives a spread of 1, and a
            // negative answer from mixed addition gives a spread of zero or below.
            definedAnswerRange = (int)(correctAnswer * answerRangePercentage);
        }

        public IEnumerator WaitForCooldownEnd()
        {
            // Checks once per frame until IsCooldown returns true.
            while (!cooldownObject.IsCooldown())
            {
                yield return null;
            }
            animationController.PlayOutAnimation();
        }

        /// <summary>
        /// Mostra ai due giocatori l'operazione definita, la risposta giusta su un bottone a caso (lo stesso per entrambi) e le
        /// sbagliate sugli altri; i bottoni tornano attivi e segnati giusto o sbagliato
        /// </summary>
        public void ShowQuestion()
        {
            foreach (var container in containers)
                container.ReleaseAndActivateButtons();
            foreach (var questionText in mathQuestionText)
                questionText.text = mathQuestion;
            // Both players share one correct index, so the correct answer sits on the same slot
            // for each. The other slots take answersList in order, skipping the correct slot:
            // correctIndex 2 fills slots 0, 1 and 3 with entries 0, 1 and 2. This needs at most
            // four slots, and the blue array at least as long as the red one.
            int correctIndex = Random.Range(0, redPlayerAnswersText.Length);
            for (int i = 0; i < redPlayerAnswersText.Length; i++)
            {
                foreach (var answerText in new[] { redPlayerAnswersText[i], bluePlayerAnswersText[i] })
                {
                    answerText.text = (i == correctIndex ? correctAnswer : answersList[i < correctIndex ? i : i - 1]).ToString();
                    var button = answerText.GetComponentInParent<ButtonAnswerHandler>();
                    button.ReturnAnswersToDefault();
                    // Marks each button with the correct or wrong tag constant, matching the text
                    // just written to it.
                    button.tag = i == correctIndex ? CONSTS.ANSWER_CORRECT : CONSTS.ANSWER_WRONG;
                }
            }
        }

        /// <summary>
        /// Quante cifre ha il numero
        /// </summary>
        private static int positiveDigit(int value)
        {
            // The sign is dropped before counting, so -7 and 7 both count as one digit.
            return Mathf.Abs(value).ToString().Length;
        }
    }
}
