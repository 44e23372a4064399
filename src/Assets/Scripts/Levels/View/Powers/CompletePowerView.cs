/*
 * the Complete power button: a tap uses the power through PowerHelper, unless the level refuses
 * calls, which returns false.
 */
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;

namespace CalveNor.TalviDex.TapMatch.Levels.View.Powers
{
	internal class CompletePowerView : PowerView
	{
		internal override bool PerformAction()
		{
			if (!levelView.level.CanPerformCalls())
			{
				return false;
			}
			return PowerHelper.AttemptUsePower(ShortType.Complete);
		}
	}
}
