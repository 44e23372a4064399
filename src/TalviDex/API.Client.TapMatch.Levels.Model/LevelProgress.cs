using System.Collections.Generic;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model {
    internal class LevelProgress {
        private static Dictionary<int, LevelProgress> levelProgressesByLevelNumber;

        internal int levelNumber { get; private set; }
        internal int startedCount;
        internal int playedCount;
        internal int solvedCount;
        internal int lostCount;

        internal static bool hasLostBefore {
            get {
                return false;
            }
        }

        internal static LevelProgress FindOrInitializeByLevelNumber(int levelNumber) {
            return null;
        }

        internal static LevelProgress[] FindAll() {
            return null;
        }

        internal void LevelFinished(Level level) {
            return;
        }
    }
}
