/*
 * Reshuffle power button: its class name gives the short type "Reshuffle", and a press tries to
 * spend that power through PowerHelper.
 */
using CalveNor.TalviDex.TapMatch.Shared;
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;
using CalveNor.TalviDex.TapMatch.Shared.View;

namespace CalveNor.TalviDex.TapMatch.Levels.View.Powers
{
    internal class ReshufflePowerView : PowerView
    {
        internal override bool PerformAction()
        {
            return PowerHelper.AttemptUsePower(ShortType.Reshuffle);
        }
    }
}
