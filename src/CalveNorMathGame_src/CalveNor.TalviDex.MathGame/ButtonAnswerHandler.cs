/*
 * Handles a click on one answer button, whose own tag (correct, wrong or default) carries its
 * state. SelectAnwers is the entry point. It clears a pending minigame and stops if the question
 * is already answered. In cooperative mode it picks a player from the tags and the question colour
 * and calls VerifyAnswer. In the other mode it calls the correct or wrong handler directly and
 * then clears the bonus mechanics. Those handlers set MathController's answer flags, lock buttons
 * through AnimationController, may spawn particles and award a point, and ask for a new question.
 * Every accepted click ends with RestartLevel(1.75f).
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CalveNor.TalviDex.MathGame
{
   public class ButtonAnswerHandler : MonoBehaviour
{
    /// <summary>
    /// Zona per l'algoritmo di logica di gioco 
    /// </summary>
    #region GameAlgorithm

    

    [SerializeField] private Giocatore player;

    [SerializeField] private MathGameLogic mathGameLogicController;

    [SerializeField] private MathController mathController;

    [SerializeField] private ContainerAnimation containerLogic;

    [SerializeField] private AnimationController animationController;

    [SerializeField] private GameObject defaultAnswerFrame;

    [SerializeField] private GameObject correctAnswerFrame;

    [SerializeField] private GameObject wrongAnswerFrame;

    [SerializeField] private TextMeshProUGUI correctAnswerText;

    [SerializeField] private TextMeshProUGUI wrongAnswerText;

    [SerializeField] private TextMeshProUGUI defaultAnswerText;

    [SerializeField] private ParticleSystem correctAnswerParticleEffect;

    [SerializeField] private ParticleSystem wrongAnswerParticleEffect;

    #region PrivateVariable

    private string _correctAnswer;

    private float delayBeforeAnimationStart;

    private float nextAnswerTime;

    #endregion

    #region AnswerHandlerLogic

    private void Start()
    {
        // Both timings are copied once from MathController at Start; later changes on the
        // controller are not picked up.
        delayBeforeAnimationStart = mathController.delayBeforeAnimationStart;
        nextAnswerTime = mathController.nextAnswerTime;
    }

    /// <summary>
    /// Ignored until AnimationController.canAnswer is true. Each visual step runs only if the
    /// serialized object it checks is assigned. Setting CalledGenerateNewQuestionMethod makes
    /// SelectAnwers and VerifyAnswer return early for the rest of this question.
    /// </summary>
    public void CorrectSelectedAnswer()
    {
        if (!animationController.canAnswer)
            return;
        if (correctAnswerText)
        {
            gameObject.tag = CONSTS.ANSWER_CORRECT;
        }

        if (correctAnswerFrame)
        {
            gameObject.GetComponent<Image>().sprite = correctAnswerFrame.GetComponent<Image>().sprite;
        }

        if (defaultAnswerText)
        {
            correctAnswerText.text = _correctAnswer;
        }

        if (mathGameLogicController.isCooperative)
        {
            // Each correct cooperative answer flips isPlayerFirstTap on the scene's
            // ModeSelectionUI, so the first-tap side alternates. This branch plays no particles
            // and awards no points.
            var modeSelectionUi = FindObjectOfType<ModeSelectionUI>();
            modeSelectionUi.isPlayerFirstTap = !modeSelectionUi.isPlayerFirstTap;

            mathController.IsCorrectAnswer = true;
            mathController.CalledGenerateNewQuestionMethod = true;

            animationController.BlockAllButtonsAfterAnswer(gameObject);
        }
        else
        {
            mathController.IsCorrectAnswer = true;
            mathController.CalledGenerateNewQuestionMethod = true;

            animationController.BlockAllButtonsAfterAnswer(gameObject);
            // In this mode a correct answer shows a particle burst at the button and gives one
            // point to the player set on this handler.
            PlayCorrectAnswerParticleEffect(transform.position);

            AddPlayerPoints(player);
        }

        // Reached in both modes, after the buttons are locked.
        mathController.GenerateNewQuestion();
    }

    /// <summary>
    /// Mirrors CorrectSelectedAnswer with IsCorrectAnswer set to false. It awards no points in
    /// either mode and does not flip the cooperative turn.
    /// </summary>
    public void WrongSelectedAnswer()
    {
        if (!animationController.canAnswer)
            return;
        if (wrongAnswerText)
        {
            gameObject.tag = CONSTS.ANSWER_WRONG;
        }

        if (wrongAnswerFrame)
        {
            gameObject.GetComponent<Image>().sprite = wrongAnswerFrame.GetComponent<Image>().sprite;
        }

        if (defaultAnswerText)
        {
            wrongAnswerText.text = _correctAnswer;
        }

        if (mathGameLogicController.isCooperative)
        {
            mathController.IsCorrectAnswer = false;
            mathController.CalledGenerateNewQuestionMethod = true;

            animationController.BlockAllButtonsAfterAnswer(gameObject);
        }
        else
        {
            mathController.IsCorrectAnswer = false;
            mathController.CalledGenerateNewQuestionMethod = true;

            animationController.BlockAllButtonsAfterAnswer(gameObject);
            PlayWrongAnswerParticleEffect(transform.position);
        }

        mathController.GenerateNewQuestion();
    }

    /// <summary>
    /// Restores the default sprite, text and tag. With the default tag, neither the correct nor the
    /// wrong branch of SelectAnwers or VerifyAnswer matches.
    /// </summary>
    public void ReturnAnswersToDefault()
    {
        if (!animationController.canAnswer)
            return;

        if (defaultAnswerFrame) gameObject.GetComponent<Image>().sprite = defaultAnswerFrame.GetComponent<Image>().sprite;
        if (defaultAnswerText) defaultAnswerText.text = _correctAnswer;
        gameObject.tag = CONSTS.ANSWER_DEFAULT_STATE;
    }

    public void SelectAnwers()
    {
        if (!animationController.canAnswer)
            return;
        //Vai a vedere se la domanda contiene i brucati
        var minigameManagerObj = mathController.MinigameManager();
        // Destroys the minigame manager's object when a launch is pending and currentMinigame is 0
        // through 3. Two checks cover this: one for 0–2 and one for 3.
        if (minigameManagerObj.currentMinigame >= 0 &&
            minigameManagerObj.currentMinigame <= 2 &&
            minigameManagerObj.launchMinigame)
        {
            Destroy(minigameManagerObj.gameObject);
        }
        //Vai a vedere se la domanda contiene il funghetto giallo
        if (minigameManagerObj.currentMinigame == 3 &&
            minigameManagerObj.launchMinigame)
        {
            Destroy(minigameManagerObj.gameObject);
        }

        // The minigame cleanup above still runs for a click on an already answered question; only
        // the scoring path is skipped.
        if (mathController.CalledGenerateNewQuestionMethod)
            return;
        
        if (mathGameLogicController.isCooperative)
        {
            // FindGameObjectWithTag only checks whether a tagged player object exists in the
            // scene, so when both exist the first-player branches win whenever they match.
            // Example: a blue question (IsRedQuestion false) and a button tagged wrong give Rosso,
            // and VerifyAnswer then calls WrongSelectedAnswer.
            if (GameObject.FindGameObjectWithTag(CONSTS.GENERAL_TAG_FIRST_PLAYER) && gameObject.CompareTag(CONSTS.ANSWER_CORRECT) && mathController.IsRedQuestion)
            {
                player = Giocatore.Rosso;
                VerifyAnswer();
            }
            else if (GameObject.FindGameObjectWithTag(CONSTS.GENERAL_TAG_FIRST_PLAYER) && gameObject.CompareTag(CONSTS.ANSWER_WRONG) && !mathController.IsRedQuestion)
            {
                player = Giocatore.Rosso;
                VerifyAnswer();
            }
            else if (GameObject.FindGameObjectWithTag(CONSTS.GENERAL_TAG_SECOND_PLAYER) && gameObject.CompareTag(CONSTS.ANSWER_CORRECT) && !mathController.IsRedQuestion)
            {
                player = Giocatore.Blu;
                VerifyAnswer();
            }
            else if (GameObject.FindGameObjectWithTag(CONSTS.GENERAL_TAG_SECOND_PLAYER) && gameObject.CompareTag(CONSTS.ANSWER_WRONG) && mathController.IsRedQuestion)
            {
                player = Giocatore.Blu;
                VerifyAnswer();
            }

            //Distruggo il funghetto se il giocatore non è riuscito a finire la casa contando
            var circleMecanicObj = mathController.CircleMechanicIteration();
            if (circleMecanicObj &&
                !GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment &&
                gameObject.CompareTag(CONSTS.ANSWER_WRONG))
            {
                Destroy(circleMecanicObj.gameObject);
            }
            else if (mathController.rectMechanicActive &&
                     !GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment &&
                     gameObject.CompareTag(CONSTS.ANSWER_WRONG))
            {
                mathController.GoBackToOriginalPosition();
            }

            // Dims the other buttons, which happens only if the answers are in place, then locks
            // every button and starts the return tweens.
            containerLogic.SelectAndBlockOtherButtons(gameObject);

            animationController.BlockAllButtonsAfterAnswer(gameObject);
        }
        else
        {
            if (gameObject.CompareTag(CONSTS.ANSWER_CORRECT))
            {
                CorrectSelectedAnswer();

                //Distruggo il funghetto se il giocatore ce l'ha fatta a finire la casa contando
                var circleMecanicObj = mathController.CircleMechanicIteration();
                // When increment is false, a circle mechanic is destroyed and the slowdown bonus
                // is reset: the countdown stops, increment becomes true, IsTaken is cleared and
                // the halo is told to disable. With increment true, these checks fail on later
                // answers.
                if (circleMecanicObj &&
                    !GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment)
                {
                    Destroy(circleMecanicObj.gameObject);

                    //Distruggo il funghetto se il giocatore ha preso il funghetto giallo
                    var slowdownTimerCountController = FindObjectOfType<SlowdownTimerCountController>();
                    if (slowdownTimerCountController.countDown) slowdownTimerCountController.countDown = false;
                    GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment = true;
                    GameObject.Find("Bonus_SlowdownTimer").GetComponent<Animator>().SetBool("IsTaken", false);

                    //Nascondo la X del funghetto
                    var stController = FindObjectOfType<SlowdownTimerHandler>();
                    stController.halo.GetComponent<Animator>().SetTrigger("Disable_n_Destroy");
                }
                else if (mathController.rectMechanicActive &&
                         !GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment)
                {
                    mathController.RevertRect();
                    
                    //Distruggo il funghetto se il giocatore ha preso il funghetto giallo
                    var slowdownTimerCountController = FindObjectOfType<SlowdownTimerCountController>();
                    if (slowdownTimerCountController.countDown) slowdownTimerCountController.countDown = false;
                    GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment = true;
                    GameObject.Find("Bonus_SlowdownTimer").GetComponent<Animator>().SetBool("IsTaken", false);

                    //Nascondo la X del funghetto
                    var stController = FindObjectOfType<SlowdownTimerHandler>();
                    stController.halo.GetComponent<Animator>().SetTrigger("Disable_n_Destroy");
                }
            }
            else if (gameObject.CompareTag(CONSTS.ANSWER_WRONG))
            {
                WrongSelectedAnswer();

                //Distruggo il funghetto se il giocatore non ce l'ha fatta a finire le case
                var circleMecanicObj = mathController.CircleMechanicIteration();
                if (circleMecanicObj &&
                    !GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment)
                {
                    // On a wrong answer the circle branch also reverts the rect, which the
                    // correct-answer circle branch does not do.
                    Destroy(circleMecanicObj.gameObject);
                    
                    mathController.RevertRect();
                    
                    //Distruggo il funghetto se il giocatore ha preso il funghetto giallo
                    var slowdownTimerCountController = FindObjectOfType<SlowdownTimerCountController>();
                    if (slowdownTimerCountController.countDown) slowdownTimerCountController.countDown = false;
                    GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment = true;
                    GameObject.Find("Bonus_SlowdownTimer").GetComponent<Animator>().SetBool("IsTaken", false);

                    //Nascondo la X del funghetto
                    var stController = FindObjectOfType<SlowdownTimerHandler>();
                    stController.halo.GetComponent<Animator>().SetTrigger("Disable_n_Destroy");
                }
                else if (mathController.rectMechanicActive &&
                         !GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment)
                {
                    mathController.RevertRect();
                    
                    //Distruggo il funghetto se il giocatore ha preso il funghetto giallo
                    var slowdownTimerCountController = FindObjectOfType<SlowdownTimerCountController>();
                    if (slowdownTimerCountController.countDown) slowdownTimerCountController.countDown = false;
                    GameObject.Find("Bonus_SlowdownTimer").GetComponent<SlowdownTimer>().increment = true;
                    GameObject.Find("Bonus_SlowdownTimer").GetComponent<Animator>().SetBool("IsTaken", false);

                    //Nascondo la X del funghetto
                    var stController = FindObjectOfType<SlowdownTimerHandler>();
                    stController.halo.GetComponent<Animator>().SetTrigger("Disable_n_Destroy");
                }
            }
        }

        // Runs for every click that passes the early returns, in both modes.
        mathController.RestartLevel(1.75f);
    }

    public void AddPlayerPoints(Giocatore _player)
    {
        // Always adds exactly one point, passing true, null and the win-screen callback time from
        // AnimationController.
        mathController.AumentaPunteggioGiocatore(_player, 1, true, null, animationController.winScreenCallbackTime);
    }

    /// <summary>
    /// Shares the same two guards as SelectAnwers. The four branches come down to the tag alone: a
    /// correct tag calls CorrectSelectedAnswer and a wrong tag calls WrongSelectedAnswer, whatever
    /// IsRedQuestion is. A default tag does nothing.
    /// </summary>
    public void VerifyAnswer()
    {
        if (mathController.CalledGenerateNewQuestionMethod)
            return;
        
        if (!animationController.canAnswer)
            return;
        
        if (gameObject.CompareTag(CONSTS.ANSWER_CORRECT) && mathController.IsRedQuestion)
        {
            CorrectSelectedAnswer();
        }
        else if (gameObject.CompareTag(CONSTS.ANSWER_WRONG) && mathController.IsRedQuestion)
        {
            WrongSelectedAnswer();
        }
        else if (gameObject.CompareTag(CONSTS.ANSWER_CORRECT) && !mathController.IsRedQuestion)
        {
            CorrectSelectedAnswer();
        }
        else if (gameObject.CompareTag(CONSTS.ANSWER_WRONG) && !mathController.IsRedQuestion)
        {
            WrongSelectedAnswer();
        }
    }

    /// <param name="buttonPos"></param>
    public void PlayCorrectAnswerParticleEffect(Vector3 buttonPos)
    {
        // Creates a new copy of the serialized effect each call, moves it to the button and plays
        // it. The serialized template itself is not changed.
        var particleInstance = Instantiate(correctAnswerParticleEffect);
        
        particleInstance.transform.position = buttonPos;
        particleInstance.gameObject.SetActive(true);
        particleInstance.Play();
    }

    /// <param name="buttonPos"></param>
    public void PlayWrongAnswerParticleEffect(Vector3 buttonPos)
    {
        var particleInstance = Instantiate(wrongAnswerParticleEffect);
        
        particleInstance.transform.position = buttonPos;
        particleInstance.gameObject.SetActive(true);
        particleInstance.Play();
    }

    public bool IsParticlePlaying()
    {
        // Checks whether either serialized template object is active; the copies spawned by the
        // Play methods are not consulted.
        return correctAnswerParticleEffect.gameObject.activeSelf || wrongAnswerParticleEffect.gameObject.activeSelf;
    }

    /// <summary>
    /// Waits 0.25 seconds and then restarts with a 1.75-second delay, so the next level begins
    /// about 2 seconds after the coroutine starts.
    /// </summary>
    private IEnumerator RestartCoroutine()
    {
        yield return new WaitForSeconds(0.25f);

        mathController.RestartLevel(1.75f);

        yield return null;
    }

    #endregion

    #endregion
}

}
