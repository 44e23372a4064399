using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    // <summary>
    // Tutorial that shows the player the Reshuffle power, on its level.
    // </summary>
    internal class ReshufflePowerTutorialView : PowerTutorialViewBase
    {
        internal ReshufflePowerTutorialView() : base(TutorialLevel.ReshufflePower, ShortType.Reshuffle) { }
    }
}
