using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Shared.Model.Powers;

namespace CalveNor.TalviDex.TapMatch.Tutorials
{
    // <summary>
    // Tutorial that shows the player the Back power, on its level.
    // </summary>
    internal class BackPowerTutorialView : PowerTutorialViewBase
    {
        internal BackPowerTutorialView() : base(TutorialLevel.BackPower, ShortType.Back) { }
    }
}
