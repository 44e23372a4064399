using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    // <summary>
    // Tutorial that shows the player the Complete power, on its level.
    // </summary>
    internal class CompletePowerTutorialView : PowerTutorialViewBase
    {
        internal CompletePowerTutorialView() : base(TutorialLevel.CompletePower, ShortType.Complete) { }
    }
}
