/*
 * Puts a tutorial over the game-over screen the first time a level is lost with a full stack.
 * Awake registers the view as the static instance and listens to level finishes, asking for
 * activation on a qualifying one. Activate takes input and runs a show, hide, show timeline. Close
 * and continue both end through EndCo, which releases input and calls Done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalveNor.TalviDex.TapMatch.Levels;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using CalveNor.TalviDex.TapMatch.Shared.InputManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Shuffle = CalveNor.TalviDex.TapMatch.Shared.Model.Powers.ReshufflePower;
using Object = UnityEngine.Object;
using SKUnityToolkit;
using B = UnityEngine.UI.Button;
using Debug = CalveNor.TalviDex.TapMatch.Log.Debug;
using Button = UnityEngine.UI.Button;
using Firebase.RemoteConfig;
using Firebase;
using Firebase.Extensions;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    internal class FirstTimeLoseTutorialView : TutorialView
    {
        private Transform step1HoleChild;
        internal static FirstTimeLoseTutorialView instance { get; private set; }
        internal FirstTimeLoseTutorialView() { }

        private protected override void Awake()
        {
            instance = this;
            // Paired with the unsubscribe in OnDestroy, so the static event stops calling a
            // destroyed view.
            Level.OnFinished += ButtonAlreadyCreated;
        }

        // il vassoio pieno apre il game over coi suoi bottoni: alla prima sconfitta (la sola contata) il tutorial ci va sopra
        private void ButtonAlreadyCreated(Level level)
        {
            // Losses are summed over every saved LevelProgress, so only a total of exactly 1
            // triggers; a second loss makes 2 and nothing happens.
            if (level.finishReason == Level.FinishReason.StackIsFull && LevelProgress.FindAll().Sum(levelProgress => levelProgress.lostCount) == 1) RequestActivation();
        }

        private void OnDestroy() => Level.OnFinished -= ButtonAlreadyCreated;

        internal override void Register()
        {
        }

        internal override void Activate()
        {
            InputRouter.instance.SetReceiver(this);
            // Runs on the controller because this GameObject may still be inactive, and Unity only
            // starts coroutines on active objects.
            TapMatchController.instance.StartCoroutine(ActivateCo());
        }

        private protected virtual IEnumerator ActivateCo()
        {

            gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            gameObject.SetActive(false);
            // Visible at 0s, hidden at 0.2s, shown again at 3.95s.
            yield return new WaitForSeconds(3.75f);
            gameObject.SetActive(true);

            yield return null;
        }

        private void CloseButtonPressed()
        {
            StartCoroutine(CloseButtonPressedCo());
        }

        private IEnumerator CloseButtonPressedCo()
        {
            yield return EndCo();

            yield return null;
        }

        private void ButtonContinuePressed() => StartCoroutine(ButtonContinuePressedCo());

        private IEnumerator ButtonContinuePressedCo()
        {
            yield return EndCo();

            yield return null;
        }

        private IEnumerator EndCo()
        {
            // Input is released before Done, so the finished tutorial takes no more taps.
            InputRouter.instance.SetReceiver(null);
            OnComplete();
            void OnComplete()
            {
                Done();
            }
            yield return null;
        }
    }
}
