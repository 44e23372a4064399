/*
 * the Back power button, clickable only while the grid history holds a performed state, and used
 * only when the level accepts calls.
 */
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;

namespace CalveNor.TalviDex.TapMatch.Levels.View.Powers
{
	internal class BackPowerView : PowerView
	{
		private protected override bool GetButtonIsInteractable()
		{
			return levelView.level.gridHistory.performedStates.Length > 0;
		}

		internal override bool PerformAction()
		{
			if (!levelView.level.CanPerformCalls())
			{
				return false;
			}
			return PowerHelper.AttemptUsePower(ShortType.Back);
		}
	}
}
