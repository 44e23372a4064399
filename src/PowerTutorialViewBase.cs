using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Levels;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using CalveNor.TalviDex.TapMatch.Levels.View;
using CalveNor.TalviDex.TapMatch.Shared.InputManagement;
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;
using UnityEngine;
using Debug = CalveNor.TalviDex.TapMatch.Log.Debug;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    internal abstract class PowerTutorialViewBase : EnterLevelTutorialView
    {
        private bool started;
        private protected int levelAllTilesCount { get; private set; }
        private protected string shortType { get; private set; }

        // the tutorial of its level, for the power of that short type
        private protected PowerTutorialViewBase(TutorialLevel tutorialLevel, ShortType shortType) : base((int)tutorialLevel)
        {
            // Kept as a string because the rewarded-ad check and the PowerView lookup both take
            // the name.
            this.shortType = shortType.ToString();
        }

        // the power's button, where the finger points
        private PowerView powerView => PowerView.FindByShortType(shortType);

        internal override void Activate()
        {
            base.Activate();
            // the level's continue with a booster (the game over's save me) goes while no rewarded ad for the power is ready
            if (CalveNor.Shared.Ads.AdsManager.instance.IsRewardedAdReady(shortType) == false)
            {
                FindObjectOfType<TapMatchGameOver>()?.gameObject.SetActive(false);
            }
            // the board stays free until a tile is in the stack
            InputRouter.instance.SetReceiver(null);
            // Runs on TapMatchController, not on this view.
            TapMatchController.instance.StartCoroutine(WaitForStackedTileCo());
        }

        private IEnumerator WaitForStackedTileCo()
        {
            // Checked every frame; at least one tile in the stack starts the pointing step.
            yield return new WaitUntil(() => levelView.level.stack.tiles.Count != 0);
            Process();
        }

        // the finger points at the power's button, whose press the tutorial takes; the rest of the screen does nothing
        private void Process()
        {
            // Step 1 is the pointer; DeactivateStep(1) hides the same step once the press is
            // taken.
            tutorialSteps[1].PointTo(powerView);
            new ButtonClickInterceptor(powerView.button, PowerPressed);
            InputRouter.instance.SetReceiver(this);
        }

        private void PowerPressed(ButtonClickInterceptor buttonPressedInterceptor)
        {
            StartCoroutine(PowerPressedCo(buttonPressedInterceptor));
        }

        private IEnumerator PowerPressedCo(ButtonClickInterceptor buttonPressedInterceptor)
        {
            // Cached in locals before the waits, so the lambda below keeps reading the same level
            // view.
            LevelViewBase levelView = this.levelView;
            LevelStack bottommostLevelStack = levelView.level.stack;
            PowerView powerView = this.powerView;
            DeactivateStep(1);
            // only the power's own press goes through
            InputRouter.instance.SetReceiver(powerView);

            // The held press is replayed only after the power view is the receiver; the power acts
            // on that replay.
            buttonPressedInterceptor.Reset();
            buttonPressedInterceptor.Invoke();

            // the power has acted: the level is in play
            yield return new WaitUntil(() => levelView.level.state == Level.State.Running);
            // A 0.5 s pause after the level is running again, before the tutorial completes.
            yield return new WaitForSeconds(0.5f);
            Done();
        }
    }
}
