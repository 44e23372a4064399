using System;
using System.Collections;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Tutorials {
    internal abstract class EnterLevelTutorialView : TutorialView {
        private int levelNumber;

        internal EnterLevelTutorialView(int levelNumber)
        {
            this.levelNumber = levelNumber;
        }

        internal override void Register()
        {
            TapMatchController.OnBeforePlay += OnBeforePlay;
        }

        internal void OnDestroy()
        {
            TapMatchController.OnBeforePlay -= OnBeforePlay;
        }

        private void OnBeforePlay(Level level)
        {
            ShouldRequestActivation(level);
        }

        private protected virtual bool ShouldRequestActivation(Level level) => level.number == levelNumber;

        internal override void Activate()
        {
            TapMatchController.instance.StartCoroutine(OnPlayCo());
        }

        private void OnPlay()
        {
            TapMatchController.OnBeforePlay -= OnBeforePlay;
        }

        private protected virtual IEnumerator OnPlayCo()
        {
            OnPlay();
            TutorialContainerView tutorialContainer = UnityEngine.Object.Instantiate(TutorialBuilder.Get().tutorialContainer2x2Prefab, TapMatchController.instance.Canvas.transform);
            if (ProgressManager.LevelRepeated > 1)
            {
                tutorialContainer.BackgroundGradientEnabled = false;
            }
            TutorialPage tutorialPage = new BoardButtonsEnterLevelPageView(this);
            tutorialContainer.AddPage(tutorialPage);
            while (!OnNextPageCo(tutorialContainer))
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(tutorialContainer.gameObject);
            tutorialPage.Dispose();
        }
    }
}
