using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Arsenal.EnergyManagement;
using CalveNor.TalviDex.TapMatch.Areas;
using CalveNor.TalviDex.TapMatch.Events;
using CalveNor.TalviDex.TapMatch.Levels;
using CalveNor.TalviDex.TapMatch.Levels.Analytics;
using CalveNor.TalviDex.TapMatch.Levels.Controller;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using CalveNor.TalviDex.TapMatch.Utilities;
using CalveNor.TalviDex.TapMatch.Utilities.CoroutineGenerators;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Shuffle = CalveNor.TalviDex.TapMatch.Levels.Controller.Shuffle;
using Object = UnityEngine.Object;
using SKUnityToolkit;
using B = CalveNor.TalviDex.TapMatch.Levels.Message.Button;
using Debug = CalveNor.TalviDex.TapMatch.Log.Debug;
using CalveNor.TalviDex.TapMatch.Booster;
using Button = UnityEngine.UI.Button;
using CalveNor.TalviDex.TapMatch.MessagePopups.Views.Messages;
using CalveNor.TalviDex.TapMatch.UI;
using CalveNor.TalviDex.TapMatch.RootLegacy.Navigation;
using CalveNor.TalviDex.TapMatch.Interactives;
using CalveNor.TalviDex.TapMatch.Tutorials.Scripts;
using CalveNor.Talvidex.TapMatch.Levels.Controller;
using CalveNor.TalviDex.TapMatch.Levels.View.Tiles3;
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
