/*
 * Callbacks that a level view calls on its handler: haptic feedback, level completion and solved
 * tiles, plus NextLevelCo, which returns an IEnumerator for a PowerView.
 */
using System.Collections;
using CalveNor.TalviDex.TapMatch.Levels.Model;
using CalveNor.TalviDex.TapMatch.Levels.View.Powers;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
    interface LevelViewHandler
    {
        void HapticFeedback();

        void LevelCompleted(Level level);
        void TilesSolved();
        IEnumerator NextLevelCo(PowerView powerView);
    }
}
