using System;
using System.Collections;
using System.Collections.Generic;
using CalveNor.TalviDex.TapMatch.Levels;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;
using CalveNor.TalviDex.TapMatch.Levels.View;
using Debug = CalveNor.TalviDex.TapMatch.Log.Debug;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    internal abstract class PowerTutorialViewBase : EnterLevelTutorialView
    {
        private bool started;
        private protected int levelAllTilesCount { get; private set; }
        private protected string shortType { get; private set; }

        internal override void Activate()
        {
            base.Activate();
            if (AllowAcceptContinueButtonCraftBooster() == false)
            {
                Widget.Hide<PowersContinueButtonView>();
            }
        }

        private IEnumerator WaitForStackedTileCo()
        {
            yield return new Coroutines.Predicate(() => LevelView.instance.topmostLevelStack.tiles.Count != 0);
            Process();
        }

        private void PowerPressed(ButtonClickInterceptor buttonPressedInterceptor)
        {
            StartCoroutine(PowerPressedCo(buttonPressedInterceptor));
        }

        private IEnumerator PowerPressedCo(ButtonClickInterceptor buttonPressedInterceptor)
        {
            LevelView levelView = LevelView.instance;
            LevelStack bottommostLevelStack = levelView.bottommostLevelStack;
            PowersBar powersBar = PowersBarView.instance.powersBar;
            Power undo = powersBar.undo;
            PowerView powerView = this.powerView;
            Widget.Close<FingerTutorialView>();
            yield return StartIgnoringTouches();

            Destroy(buttonPressedInterceptor.gameObject);
            PowerButtonController.instance.ButtonPressed(powerView);

            yield return new Coroutines.Predicate(() => LevelView.instance.status == LevelView.Status.Ended
                                                         && powersBar.willCheckContinueButtonAvailability == false
                                                         && undo.confirmUse == false
                                                         && undo.applied == false);
            yield return Co.Wait(0.5f);
        }
    }
}
