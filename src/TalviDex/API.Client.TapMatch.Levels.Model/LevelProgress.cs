/*
 * keeps each level's play counters in PlayerPrefs as one comma-separated string per level, with a
 * static cache so a level's record is read only once and the same object is handed out afterwards.
 * LevelFinished updates the counters of that shared object and writes them back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CalveNor.TalviDex.TapMatch.Levels.Model {
    internal class LevelProgress {
        /// <summary>
        /// the key is this prefix plus the level number, e.g. "tapmatch_level_progress_7" for level
        /// 7.
        /// </summary>
        private const string PREF = "tapmatch_level_progress_";

        private static Dictionary<int, LevelProgress> levelProgressesByLevelNumber;

        internal int levelNumber { get; private set; }
        internal int startedCount;
        internal int playedCount;
        internal int solvedCount;
        internal int lostCount;

        internal static bool hasLostBefore {
            // only levels already in the cache are looked at, so before any lookup this is false.
            get {
                return FindAll().Any(levelProgress => levelProgress.lostCount > 0);
            }
        }

        // the counts of a level, kept in the PlayerPrefs: started, played, solved, lost
        internal static LevelProgress FindOrInitializeByLevelNumber(int levelNumber) {
            if (levelProgressesByLevelNumber == null) {
                levelProgressesByLevelNumber = new Dictionary<int, LevelProgress>();
            }
            if (!levelProgressesByLevelNumber.TryGetValue(levelNumber, out var levelProgress)) {
                levelProgress = new LevelProgress { levelNumber = levelNumber };
                // without a stored value every count starts at zero; the order started, played,
                // solved, lost matches what LevelFinished writes.
                var counts = PlayerPrefs.GetString(PREF + levelNumber, "0,0,0,0").Split(',').Select(int.Parse).ToArray();
                levelProgress.startedCount = counts[0];
                levelProgress.playedCount = counts[1];
                levelProgress.solvedCount = counts[2];
                levelProgress.lostCount = counts[3];
                levelProgressesByLevelNumber[levelNumber] = levelProgress;
            }
            return levelProgress;
        }

        internal static LevelProgress[] FindAll() {
            // an empty array until the first lookup creates the cache.
            return levelProgressesByLevelNumber == null ? new LevelProgress[0] : levelProgressesByLevelNumber.Values.ToArray();
        }

        internal void LevelFinished(Level level) {
            playedCount++;
            // any finish reason other than Success counts as a loss.
            if (level.finishReason == Level.FinishReason.Success) {
                solvedCount++;
            } else {
                lostCount++;
            }
            PlayerPrefs.SetString(PREF + levelNumber, $"{startedCount},{playedCount},{solvedCount},{lostCount}");
            // writes the prefs out at once rather than waiting for the application to quit.
            PlayerPrefs.Save();
        }
    }
}
