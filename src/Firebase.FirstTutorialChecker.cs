using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Levels;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Shuffle = CalveNor.TalviDex.TapMatch.Levels.Controller.Shuffle;
using Object = UnityEngine.Object;
using SKUnityToolkit;
using B = CalveNor.TalviDex.TapMatch.Levels.Message.Button;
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
            MyControllersL.levelController.layoutCreatedByPreview += ButtonAlreadyCreated;
        }

        internal override void Register()
        {
        }

        internal override void Activate()
        {
            LevelTutorialTutorialViewProcessor.processing = true;
            StartCoroutine(ActivateCo());
        }

        private protected virtual IEnumerator ActivateCo()
        {

            Widget.Load<FirstTimeLoseTutorialView>(ResourcePath.UiTutorial("FirstTimeLoseNotification"));
            yield return Co.Wait(0.2f);
            Hide();
            yield return Co.Wait(3.75f);
            Show();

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
            LevelTutorialTutorialViewProcessor.processing = false;
            Widget.Close<FirstTimeLoseTutorialView>(closedCallback: OnComplete);
            void OnComplete()
            {
                Widget.Close<SpotlightView>();
            }
            yield return null;
        }
    }
}
