/*
 * Base for tutorials that start when the game reaches a given level number. Register hooks
 * OnBeforePlay; every loaded level is stored and, if ShouldRequestActivation agrees, activation is
 * requested. Activate runs OnPlayCo on the controller, which unhooks so the tutorial runs once,
 * shows a 2x2 tutorial container with an entry page, then destroys the container once its pages
 * are used up.
 */
using System;
using System.Collections;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Tutorials {
    internal abstract class EnterLevelTutorialView : TutorialView {
        private int levelNumber;
        // the level of the tutorial, once it is played, and its view
        private protected Level level;
        /// <summary>
        /// Searched for again on each access.
        /// </summary>
        private protected LevelViewBase levelView => FindObjectOfType<LevelViewBase>();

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
            this.level = level;
            if (ShouldRequestActivation(level)) RequestActivation();
        }

        // the game's level number (the level files go round, each level's own number is its file's)
        private protected virtual bool ShouldRequestActivation(Level level) => GameModel.LevelNumber == levelNumber;

        internal override void Activate()
        {
            TapMatchController.instance.StartCoroutine(OnPlayCo());
        }

        private void OnPlay()
        {
            // Unhooked so later level loads no longer store a level or request activation.
            TapMatchController.OnBeforePlay -= OnBeforePlay;
        }

        private protected virtual IEnumerator OnPlayCo()
        {
            OnPlay();
            TutorialContainerView tutorialContainer = UnityEngine.Object.Instantiate(TutorialBuilder.Get().tutorialContainer2x2Prefab, tutorialsView.transform);
            // On a level already played more than once, the container's background gradient is
            // turned off.
            if (level.levelProgress.playedCount > 1)
            {
                tutorialContainer.BackgroundGradientEnabled = false;
            }
            TutorialPage tutorialPage = new BoardButtonsEnterLevelPageView(this);
            tutorialContainer.AddPage(tutorialPage);
            // Each frame removes one queued page, so with N queued pages the loop yields N frames
            // before the container is destroyed.
            while (!OnNextPageCo(tutorialContainer))
            {
                yield return null;
            }
            UnityEngine.Object.Destroy(tutorialContainer.gameObject);
            tutorialPage.Dispose();
        }

        // the container's next page, a frame each: true when no page is left
        private bool OnNextPageCo(TutorialContainerView tutorialContainer)
        {
            if (tutorialContainer.pages.Count == 0) return true;
            tutorialContainer.pages.Dequeue();
            return false;
        }
    }
}
