/*
 * Drives the tween choreography of the two-player math round and tracks which answer buttons may
 * be pressed. When the timer runs low, each frame it flags the number animators. After an answer
 * it either sends the answer containers and result labels toward the selected buttons or returns
 * them to the game area. It locks and unlocks the buttons in animatedObjectsCanvasGroup through
 * their CanvasGroup. MathController.AreAnswersAreadyAnimating is set when the outward tweens start
 * and cleared when buttons are reactivated. PlayOutAnimation opens answering by setting canAnswer,
 * which ButtonAnswerHandler checks before acting on any click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CalveNor.TalviDex.MathGame
{
    public class AnimationController : MonoBehaviour
    {
        [SerializeField] public MathController mathController;
        [Tooltip("Seconds (min, max) before the first question comes in")]
        public Vector2 minMaxCooldownAnimation;
        [HideInInspector] public MathLevel currentLevel;

        /// <summary>
        /// ContainerAnimation.SelectAndBlockOtherButtons reads this value as the alpha that buttons
        /// other than the picked one fade to.
        /// </summary>
        [Range(0, 1)]
        [Tooltip("Change the alpha value of buttons when pressed, which means they are locked until round end,expected 0-1")]
        public float blockedButtonAlphaValue;
        [Tooltip("Delay asked before calling new round")]
        [SerializeField] private float delay;
        [Tooltip("Animation duration for the initial steps, sliding out the screen, click on the answer scaling")]
        [SerializeField] private float taskAnimationDuration;
        [Tooltip("Animation duration for the initial steps, sliding out the screen, click on the answer scaling")]
        [SerializeField] private float answersAnimationDuration;
        [Tooltip("The alpha value of the elements that will fade out")]
        [SerializeField] private float fadeOutAlphaValue;

        [Tooltip("Alpha value duration for fade in item of blue player")]
        [SerializeField] private float blueFadeInAlphaDuration;
        [Tooltip("Alpha value duration for fade in item of red player")]
        [SerializeField] private float redFadeInAlphaDuration;

        [Tooltip("Alpha value duration for fade out item of blue player")]
        [SerializeField] private float blueFadeOutAlphaDuration;
        [Tooltip("Alpha value duration for fade out item of red player")]
        [SerializeField] private float redFadeOutAlphaDuration;

        /// <summary>
        /// Turned into a LeanTween ease through CurvaAnimazione.TipoCurva for the first leg of the
        /// answer-container tweens.
        /// </summary>
        [SerializeField] TipoCurvaAnimazione animationCurve;

        

        [SerializeField] private RectTransform blueAnswersToAnimate;
        [SerializeField] private RectTransform redAnswersToAnimate;




        [SerializeField] private RectTransform blueTaskFadeOutObject;
        [SerializeField] private RectTransform blueAnswersFadeOutObject;
        [SerializeField] private RectTransform redTaskFadeOutObject;
        [SerializeField] private RectTransform redAnswersFadeOutObject;
        [SerializeField] private RectTransform blueTaskFadeInObject;
        [SerializeField] private RectTransform blueAnswersFadeInObject;
        [SerializeField] private RectTransform redTaskFadeInObject;
        [SerializeField] private RectTransform redAnswersFadeInObject;

        /// <summary>
        /// Each non-null entry must carry a CanvasGroup, since it is read with GetComponent and
        /// used without a null check; null entries are skipped.
        /// </summary>
        [SerializeField] private List<GameObject> animatedObjectsCanvasGroup;
        /// <summary>
        /// Each entry needs a CanvasGroup, because its alpha splits the tasks into red and blue,
        /// and a NumController child whose result is tweened.
        /// </summary>
        [SerializeField] private RectTransform[] tasksToAnimate;


        /// <summary>
        /// These transforms act as fixed anchors: the return tweens move the answer containers to
        /// them, and AreAnswersInPlace measures against them.
        /// </summary>
        [SerializeField] private RectTransform blueTaskOriginalPosition;
        [SerializeField] private RectTransform redTaskOriginalPosition;
        [SerializeField] private RectTransform blueAnswerOriginalPosition;
        [SerializeField] private RectTransform redAnswerOriginalPosition;
        [SerializeField] private ParticleSystem correctAnswerEffect;
        [SerializeField] private ParticleSystem wrongAnswerEffect;

        /// <summary>
        /// A record of the buttons pressed. BlockAllButtonsAfterAnswer appends to it, and
        /// FadeSelectedButton reads the last entry.
        /// </summary>
        private List<GameObject> selectedButton = new List<GameObject>();
        private GameObject selectedGO;
        private bool isBlocked;

        /// <summary>
        /// ButtonAnswerHandler ignores every click while this is false; PlayOutAnimation sets it to
        /// true.
        /// </summary>
        [HideInInspector] public bool canAnswer;

        /// <summary>
        /// Passed to MathController.AumentaPunteggioGiocatore when ButtonAnswerHandler awards a
        /// point.
        /// </summary>
        public float winScreenCallbackTime;

        /// <summary>
        /// Makes every listed button clickable when the scene starts, whatever state the
        /// CanvasGroup was saved in.
        /// </summary>
        private void Start()
        {
            // Assicurati che i pulsanti siano inizialmente attivi
            if (animatedObjectsCanvasGroup != null && animatedObjectsCanvasGroup.Count > 0)
            {
                foreach (var animationObj in animatedObjectsCanvasGroup)
                {
                    if (animationObj != null)
                        animationObj.GetComponent<CanvasGroup>().interactable = true;
                }
            }
        }

        /// <summary>
        /// Runs every frame and looks up all NumController objects each time, so new or destroyed
        /// numbers are picked up at once.
        /// </summary>
        private void Update()
        {
            // Imposta il parametro nel componente Animator in base al timer
            if (mathController.remainingTime <= 5.1f)
            {
                var nums = FindObjectsOfType<NumController>();
                foreach (var num in nums)
                {
                    // Only one animator per number is started. When blueResult is false the blue
                    // animator gets true and the red one false; otherwise it is the other way
                    // round.
                    if (num.blueResult == false)
                    {
                        num.blueNumbers.SetBool("IsStarted", true);
                        num.redNumbers.SetBool("IsStarted", false);
                    }
                    else
                    {
                        num.redNumbers.SetBool("IsStarted", true);
                        num.blueNumbers.SetBool("IsStarted", false);
                    }
                }
            }
            else
            {
                var nums = FindObjectsOfType<NumController>();
                foreach (var num in nums)
                {
                    num.blueNumbers.SetBool("IsStarted", false);
                    num.redNumbers.SetBool("IsStarted", false);
                }
            }
        }

        /// <summary>
        /// Starts the outward tweens after both players have picked. Each player's selected button,
        /// found through the ContainerAnimation under the tagged player object, serves as the
        /// waypoint. The answer containers and the matching result labels cross over to the
        /// opposite player's side.
        /// </summary>
        public void FadeOutObjectsAnimation()
        {
            // This local lookup shadows the serialized field. The flag it sets stays true until
            // ActivateButtonInteractionCoroutine clears it.
            var mathController = FindObjectOfType<MathController>();
            mathController.AreAnswersAreadyAnimating = true;


            // Both tagged player objects must exist, and each must have a ContainerAnimation child
            // with selectedButton assigned; otherwise a NullReferenceException is thrown here.
            Transform player1GO =
                GameObject.FindGameObjectWithTag(CONSTS.GENERAL_TAG_FIRST_PLAYER)
                    .GetComponentInChildren<ContainerAnimation>().selectedButton.transform;
            Transform player2GO =
                GameObject.FindGameObjectWithTag(CONSTS.GENERAL_TAG_SECOND_PLAYER)
                    .GetComponentInChildren<ContainerAnimation>().selectedButton.transform;

            // Calcola la direzione totale del movimento
            Vector3 totalDirection = player2GO.position - player1GO.position;

            LeanTween.scale(redAnswersToAnimate, Vector3.one * 1.8f, 0.5f);
            // Red answers first fly to player 1's button, then travel 1.1 times the
            // player-to-player vector, then snap to player 2's button. Example: player 1 at (0,0)
            // and player 2 at (10,0) give totalDirection (10,0), so red goes to (0,0), heads
            // toward (11,0), and snaps to (10,0). The second target is read inside the callback,
            // so it starts from where the first leg ended.
            LeanTween.move(redAnswersToAnimate.gameObject, player1GO.position, answersAnimationDuration)
                .setEase(CurvaAnimazione.TipoCurva(animationCurve))
                .setOnComplete(() =>
                    LeanTween.move(redAnswersToAnimate.gameObject,
                        redAnswersToAnimate.position + (totalDirection * 1.1f),
                            taskAnimationDuration)
                    .setEase(LeanTweenType.easeOutSine)
                    .setOnComplete(() => redAnswersToAnimate.position = player2GO.position)
                );

            LeanTween.scale(blueAnswersToAnimate, Vector3.one * 1.8f, 0.5f);
            // Blue answers mirror the red path: they go to player 2's button, overshoot past it by
            // 1.1 times the vector, and snap back to player 1's button.
            LeanTween.move(blueAnswersToAnimate.gameObject, player2GO.position, answersAnimationDuration)
                .setEase(CurvaAnimazione.TipoCurva(animationCurve))
                .setOnComplete(() =>
                    LeanTween.move(blueAnswersToAnimate.gameObject,
                        blueAnswersToAnimate.position + (totalDirection * 1.1f),
                            taskAnimationDuration)
                    .setEase(LeanTweenType.easeOutSine)
                    .setOnComplete(() => blueAnswersToAnimate.position = player1GO.position)
                );

            
            // Tasks whose CanvasGroup alpha is at least 1 count as red, and those at most 1 count
            // as blue. From each group, only the results that belong to the other colour's answer
            // are kept.
            var redTasks = tasksToAnimate.Where(obj => obj.GetComponent<CanvasGroup>().alpha >= 1f).ToArray();
            var blueTasks = tasksToAnimate.Where(obj => obj.GetComponent<CanvasGroup>().alpha <= 1f).ToArray();
            var redTasksBlueAnswers = redTasks.Select(task => task.GetComponentInChildren<NumController>()).Where(num => num.blueResult).ToArray();
            var blueTasksRedAnswers = blueTasks.Select(task => task.GetComponentInChildren<NumController>()).Where(num => !num.blueResult).ToArray();

            foreach (var t in redTasksBlueAnswers)
            {
                // Each of these labels first hops up 15 units in 0.2 seconds. It then scales to
                // 1.8, moves to player 1's button, and travels 1.5 times the vector. Every step
                // waits for the one before it to finish.
                LeanTween.moveY(t.result.gameObject, t.result.GetComponent<RectTransform>().position.y + 15, 0.2f).setOnComplete(
                    () =>
                    {
                        LeanTween.scale(t.result.GetComponent<RectTransform>(), Vector3.one * 1.8f, 0.5f).setOnComplete(
                            () =>
                            {
                                LeanTween.move(t.result.gameObject, player1GO.position, answersAnimationDuration).setOnComplete(() =>
                                {
                                    LeanTween.scale(t.result.GetComponent<RectTransform>(), Vector3.one * 1.8f, 0.5f).setOnComplete(
                                        () =>
                                        {
                                            LeanTween.move(t.result.gameObject,
                                                t.result.GetComponent<RectTransform>().position +
                                                (totalDirection * 1.5f),
                                                taskAnimationDuration);
                                        });
                                });
                            });
                    });
            }

            foreach (var t in blueTasksRedAnswers)
            {
                // Unlike the red-task loop, scaling and the move to player 2 start together here,
                // with no hop.
                LeanTween.scale(t.result.GetComponent<RectTransform>(), Vector3.one * 1.8f, 0.5f);
                LeanTween.move(t.result.gameObject, player2GO.position, answersAnimationDuration).setOnComplete(() =>
                {
                    LeanTween.scale(t.result.GetComponent<RectTransform>(), Vector3.one * 1.8f, 0.5f);
                    LeanTween.move(t.result.gameObject,
                        t.result.GetComponent<RectTransform>().position + (totalDirection * 1.5f),
                        taskAnimationDuration);
                });
            }
        }

        /// <summary>
        /// Reverses the outward trip. Each moving element travels one more full player-to-player
        /// vector, shrinks to 0.5 scale, and heads home. The answer containers go to their anchor
        /// transforms; the result labels go to the position they had when this method was called.
        /// </summary>
        public void ReturnToGameAreaAnimation()
        {
            var redTasks = tasksToAnimate.Where(obj => obj.GetComponent<CanvasGroup>().alpha >= 1f).ToArray();
            var blueTasks = tasksToAnimate.Where(obj => obj.GetComponent<CanvasGroup>().alpha <= 1f).ToArray();
            var redTasksBlueAnswers = redTasks.Select(task => task.GetComponentInChildren<NumController>()).Where(num => num.blueResult).ToArray();
            var blueTasksRedAnswers = blueTasks.Select(task => task.GetComponentInChildren<NumController>()).Where(num => !num.blueResult).ToArray();
            
            Transform player1GO =
                GameObject.FindGameObjectWithTag(CONSTS.GENERAL_TAG_FIRST_PLAYER)
                    .GetComponentInChildren<ContainerAnimation>().selectedButton.transform;
            Transform player2GO =
                GameObject.FindGameObjectWithTag(CONSTS.GENERAL_TAG_SECOND_PLAYER)
                    .GetComponentInChildren<ContainerAnimation>().selectedButton.transform;

            // Calcola la direzione totale del movimento
            Vector3 totalDirection = player2GO.position - player1GO.position;

            // The containers' outward leg lasts 1.2 times taskAnimationDuration, and the homeward
            // leg lasts half of it. With a duration of 1 second that is 1.2 seconds out and 0.5
            // seconds back.
            LeanTween.move(redAnswersToAnimate.gameObject, redAnswersToAnimate.position + totalDirection, taskAnimationDuration * 1.2f).setOnComplete(() =>
            {
                LeanTween.scale(redAnswersToAnimate, Vector3.one * 0.5f, 0.3f);
                LeanTween.move(redAnswersToAnimate.gameObject, redAnswerOriginalPosition.position, taskAnimationDuration / 2);
            });

            LeanTween.move(blueAnswersToAnimate.gameObject, blueAnswersToAnimate.position + totalDirection, taskAnimationDuration * 1.2f).setOnComplete(() =>
            {
                LeanTween.scale(blueAnswersToAnimate, Vector3.one * 0.5f, 0.3f);
                LeanTween.move(blueAnswersToAnimate.gameObject, blueAnswerOriginalPosition.position, taskAnimationDuration / 2);
            });

            

            foreach (var t in redTasksBlueAnswers)
            {
                // The start position is captured before the tween, so the closure sends the label
                // back to that exact spot even though the label has moved by the time the callback
                // runs.
                var answerPosition = t.result.transform.position;
                LeanTween.move(t.result.gameObject, answerPosition + totalDirection, taskAnimationDuration).setOnComplete(() =>
                {
                    LeanTween.scale(t.result.GetComponent<RectTransform>(), Vector3.one * 0.5f, 0.3f);
                    LeanTween.move(t.result.gameObject, answerPosition, taskAnimationDuration / 2);
                });
            }

            foreach (var t in blueTasksRedAnswers)
            {
                var answerPosition = t.result.transform.position;
                LeanTween.move(t.result.gameObject, answerPosition + totalDirection, taskAnimationDuration).setOnComplete(() =>
                {
                    LeanTween.scale(t.result.GetComponent<RectTransform>(), Vector3.one * 0.5f, 0.3f);
                    LeanTween.move(t.result.gameObject, answerPosition, taskAnimationDuration / 2);
                });
            }
        }

        /// <summary>
        /// Records the pressed button, makes every listed button non-interactable, and starts the
        /// return tweens right away.
        /// </summary>
        public void BlockAllButtonsAfterAnswer(GameObject selectedButton)
        {
            this.selectedButton.Add(selectedButton);

            // Blocca tutti i pulsanti dopo la risposta
            if (animatedObjectsCanvasGroup != null && animatedObjectsCanvasGroup.Count > 0)
            {
                foreach (var animationObj in animatedObjectsCanvasGroup)
                {
                    if (animationObj != null)
                        animationObj.GetComponent<CanvasGroup>().interactable = false;
                }
            }

            // Riporta tutti i pulsanti alla posizione iniziale
            ReturnToGameAreaAnimation();
        }

        /// <summary>
        /// Needs at least one earlier BlockAllButtonsAfterAnswer call, because on an empty list the
        /// [^1] index throws. Only a button tagged as wrong is faded and plays the "Particle
        /// System" found under its parent; a correct button is left as it is.
        /// </summary>
        public void FadeSelectedButton()
        {
            if (selectedButton[^1].CompareTag(CONSTS.ANSWER_WRONG))
            {
                selectedButton[^1].GetComponent<CanvasGroup>().interactable = false;
                LeanTween.alphaCanvas(selectedButton[^1].GetComponent<CanvasGroup>(), fadeOutAlphaValue, 0.5f);
                selectedButton[^1].transform.parent.Find("Particle System").GetComponent<ParticleSystem>().Play();
            }


            selectedButton.Add(selectedButton[^1]);
        }

        /// <summary>
        /// After the delay, a random minigame is loaded only when the minigame manager's object
        /// exists and no minigame launch is already pending.
        /// </summary>
        private IEnumerator DelayCoroutine()
        {
            yield return new WaitForSeconds(delay);

            if (mathController.MinigameManager().gameObject && !mathController.MinigameManager().launchMinigame)
            {
                mathController.MinigameManager().LoadRandomMinigame();
            }
        }

        private IEnumerator ActivateButtonInteractionCoroutine()
        {
            // Yielding a zero-second wait defers the rest of the body until a later frame, after
            // the caller has returned.
            yield return new WaitForSeconds(0f);
            if (animatedObjectsCanvasGroup != null && animatedObjectsCanvasGroup.Count > 0)
            {
                foreach (var animationObj in animatedObjectsCanvasGroup)
                {
                    if (animationObj != null)
                        animationObj.GetComponent<CanvasGroup>().interactable = true;
                }
            }

            // The tasks are unlocked here as well as the buttons, and the animation flag set by
            // FadeOutObjectsAnimation is cleared last.
            foreach (var tasks in tasksToAnimate)
                tasks.GetComponent<CanvasGroup>().interactable = true;

            mathController.AreAnswersAreadyAnimating = false;

            yield return null;
        }

        /// <summary>
        /// Finita l'attesa iniziale: i bottoni si attivano e arriva la prima domanda
        /// </summary>
        public void PlayOutAnimation()
        {
            canAnswer = true;
            StartCoroutine(ActivateButtonInteractionCoroutine());
            mathController.RestartLevel(0f);
        }

        /// <summary>
        /// True only when both containers are within 0.01 local units of their anchors. A container
        /// that is 0.005 away passes; one that is 0.02 away does not.
        /// </summary>
        public bool AreAnswersInPlace()
        {
            return
                Vector3.Distance(blueAnswersToAnimate.transform.localPosition,
                    blueAnswerOriginalPosition.localPosition) < 0.01f &&
                Vector3.Distance(redAnswersToAnimate.transform.localPosition,
                    redAnswerOriginalPosition.localPosition) < 0.01f;
        }
    }
}
